/*
 * Copies the clicked button's label text into the label under the object tagged Server.
 */
using UnityEngine;

public class ServerSelect : MonoBehaviour {

    UILabel server;
	// Use this for initialization
	void Start () {
        server = GameObject.FindGameObjectWithTag("Server").GetComponentInChildren<UILabel>();
    }

    public void ButtonClick()
    {
        server.text = UIButton.current.GetComponentInChildren<UILabel>().text;
    }
}
