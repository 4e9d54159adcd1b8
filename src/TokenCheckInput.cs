/*
 * Builds a token string from the label text of clicked keypad buttons, shows it in a shared label
 * named content, and hands it to TestUserInfoCtr before loading scene 1.
 */
using UnityEngine;

public class TokenCheckInput : MonoBehaviour
{
    static UILabel sLabel;
    static string strContent = string.Empty;

    void Start()
    {
        if (sLabel == null)
        {
            sLabel = GameObject.Find("content").GetComponent<UILabel>();
        }

        strContent = string.Empty;
        sLabel.text = strContent;
    }

    void OnClick()
    {
        string content = gameObject.GetComponentInChildren<UILabel>().text;

        if (content.Equals("clear"))
        {
            // Setting null instead of empty still works for the next key, since C# concatenation
            // treats null as an empty string.
            strContent = null;
        }
        else if (content.Equals("确认"))
        {
            Debug.Log("special: " + content);
            TestUserInfoCtr.GetInstance.SetUserToken(strContent);
            Application.LoadLevel(1);
        }
        else if (content.Equals("跳过"))
        {
            strContent = "102";
            TestUserInfoCtr.GetInstance.SetUserToken(strContent);
            Application.LoadLevel(1);
        }
        else
        {
            strContent += content;
        }

        Debug.Log(content);
        sLabel.text = strContent;
    }
}
