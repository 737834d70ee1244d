using UnityEngine;

public class SoundManager : MonoBehaviour {


    //设置背景音乐
    public void SetBGVolume()
    {
        // The slider's 0 to 1 value is used directly as the AudioSource volume.
        Sound._instance.BGVolum = UIProgressBar.current.value;
    }

    //设置音效
    public void SetEffectVolume()
    {
        Sound._instance.EffectVolum = UIProgressBar.current.value;
    }

    //静音
    public void SetMute()
    {
        Sound._instance.BGMute();
        Sound._instance.EffectMute();
    }

    public void GameOver()
    {
        Application.Quit();
        Datas._instance.SaveCharacter();
        // The bag is only saved when an object named "BagManager" exists in the scene.
        if (GameObject.Find("BagManager"))
        {
            BagManager._instance.Save();
        }

    }
}
