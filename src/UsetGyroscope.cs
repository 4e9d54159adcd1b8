/*
 * Each frame, if the device has a gyroscope, sets this object's world rotation from the gyroscope
 * attitude and keeps its position. OnEnable turns the gyroscope on, and regaining focus runs it
 * again.
 */
using UnityEngine;

public class UsetGyroscope : MonoBehaviour {
    private bool hasGyroscope;
    private Gyroscope gyro;

    void OnEnable() {
        hasGyroscope = SystemInfo.supportsGyroscope;
        if (hasGyroscope) {
            gyro = Input.gyro;
            gyro.enabled = true;
        }
    }

    void OnApplicationFocus(bool isFocus) {
        if (isFocus) {
            OnEnable();
        }
    }

	// Update is called once per frame
	void Update () {
        if (hasGyroscope) {
            GameObject cameraContainer = new GameObject("camp");
            Vector3 cameraPos = transform.position;
            cameraContainer.transform.position = cameraPos;
            transform.parent = cameraContainer.transform;
            cameraContainer.transform.localRotation = Quaternion.Euler(90f, 180f, 0f);
            // Through the temporary parent, the world rotation becomes Euler(90, 180, 0) ×
            // attitude × (0, 0, 1, 0), where the last factor is a 180° turn about z.
            transform.localRotation = gyro.attitude * new Quaternion(0, 0, 1, 0);
            Quaternion temp = transform.rotation;
            transform.parent = null;
            Destroy(cameraContainer);
            transform.rotation = temp;
            transform.position = cameraPos;
        }
	}
}
