/*
 * Holds an int and an int list, set in the inspector.
 */
using UnityEngine;
using System.Collections.Generic;

public class testList : MonoBehaviour
{
    public int value = 0;
    public List<int> listInt;

    void Start()
    {

    }
}
