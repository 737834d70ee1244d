// Small working replacements for the asset-store pieces the scripts call: the EasyTouch joystick, the
// weapon trail and the ShareSDK sharing service (a plain stand-in that keeps what it was asked to share).
using System.Collections.Generic;
using UnityEngine;

/// <summary>The stick's axis from a touch within its radius of the centre, zero when nothing touches it.</summary>
public class EasyJoystick : MonoBehaviour
{
    public Vector2 center = new Vector2(110, 110);
    public float radius = 90;

    public Vector2 JoystickAxis
    {
        get
        {
            if (Input.touchCount == 0) return Vector2.zero;
            Vector2 offset = Input.GetTouch(0).position - center;
            return offset.magnitude > radius ? Vector2.zero : offset / radius;
        }
    }
}

public class MeleeWeaponTrail : MonoBehaviour
{
    public bool Emit;
}

namespace cn.sharesdk.unity3d
{
    public enum ContentType { Image }
    public enum PlatformType { WeChat }

    public class ShareContent
    {
        public readonly Dictionary<string, object> fields = new Dictionary<string, object>();
        public void SetImagePath(string path) { fields["imagePath"] = path; }
        public void SetText(string text) { fields["text"] = text; }
        public void SetTags(string tags) { fields["tags"] = tags; }
        public void SetShareType(ContentType type) { fields["type"] = type; }
    }

    /// <summary>Shares nothing; keeps the content and the platforms it was asked for.</summary>
    public class ShareSDK : MonoBehaviour
    {
        [System.NonSerialized] public ShareContent listedContent, editedContent;
        [System.NonSerialized] public PlatformType editorPlatform;

        public void ShowPlatformList(PlatformType[] platforms, ShareContent content, int x, int y) { listedContent = content; }

        public void ShowShareContentEditor(PlatformType platform, ShareContent content)
        {
            editorPlatform = platform;
            editedContent = content;
        }
    }
}
