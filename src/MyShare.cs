/*
 * Shares a screenshot through ShareSDK. The button saves a screenshot file, then a coroutine waits
 * briefly and passes that file's path to the SDK's platform list and WeChat share editor.
 */
using UnityEngine;
using System.Collections;
using cn.sharesdk.unity3d;

public class MyShare : MonoBehaviour
{
    // 截图分享
    private ShareSDK ss;

    // Use this for initialization
    void Start()
    {
        // Needs a ShareSDK component on the same game object.
        ss = this.GetComponent<ShareSDK>();
    }

    public void ButtonShare()
    {
        // 制作截图？
        Application.CaptureScreenshot("游戏截图.png");
        StartCoroutine(CaptureScreen());
    }

    IEnumerator CaptureScreen()
    {
        // The half-second wait gives the screenshot time to be written before its path is handed
        // to the SDK.
        yield return new WaitForSeconds(0.5f);
        // On mobile a relative screenshot name is saved under persistentDataPath, which is where
        // this path looks.
        string imagePath = Application.persistentDataPath + "/游戏截图.png";
        ShareContent content = new ShareContent();
        content.SetImagePath(imagePath);
        content.SetText("0000");
        content.SetTags("Capture");
        content.SetShareType(ContentType.Image);
        ss.ShowPlatformList(null, content, 100, 100);
        ss.ShowShareContentEditor(PlatformType.WeChat, content);
    }
}
