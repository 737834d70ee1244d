/*
 * Drives the character selection screen. Start instantiates every character prefab at its matching
 * slot and then shows only the one at indexs. The next and previous buttons step indexs with
 * wrap-around and re-run the same show/hide pass. Start stores the entered or random nickname in
 * Datas, switches scene and starts background music, or flashes a tip for a second if the name is
 * empty.
 */
using UnityEngine;
using System.Collections;

public class CharacterSelect : MonoBehaviour {
    /// <summary>
    /// Parallel to playerPrefabs: the entry at the selected index is shown with that character and
    /// all others are hidden.
    /// </summary>
    public GameObject[] ta;
    // 角色预制
    public GameObject[] playerPrefabs;
    // 角色数目
    private int length;
    // 用于保存人物的数组，创建的时候使用
    private GameObject[] players;
    // 当前index
    public int indexs;

    // 坐标匹配
    public Transform[] pos;

    private string[] names = { "我要走了，地球太危险了", "人海孤独症", "帅到没天理", "巴拉拉能量作业消失", "空城旧梦", "此去经年", "昨日情书", "荒岛初冬", };

    // 输入框匹配
    public UIInput nickNames;
    public UILabel tip;
    public GameObject startButton;

	// Use this for initialization
	void Start () {
        length = playerPrefabs.Length;
        players = new GameObject[length];
        // 创建的时候创建全部显示角色 根据index判断显示的是哪一个
        for (int i = 0; i < players.Length; i++) {
            // pos and ta must be at least as long as playerPrefabs, because each index i is used
            // in all three.
            players[i] = Instantiate(playerPrefabs[i], pos[i].position, pos[i].rotation);
        }
        UpdateCharacterShow();
	}

    // Update is called once per frame
    void Update() {
        // The start button and name field only take clicks while some Player-tagged object exists
        // in the scene.
        if (GameObject.FindGameObjectWithTag("Player") == null) {
            startButton.GetComponent<BoxCollider>().enabled = false;
            nickNames.GetComponent<BoxCollider>().enabled = false;
        } else {
            startButton.GetComponent<BoxCollider>().enabled = true;
            nickNames.GetComponent<BoxCollider>().enabled = true;
        }
    }

    // 角色显示跟新
    public void UpdateCharacterShow() {
        // The selected entries are switched on first, and the loop then hides every other index,
        // so exactly one character is visible afterwards.
        players[indexs].SetActive(true);
        ta[indexs].SetActive(true);
        for (int i = 0; i < length; i++) {
            if (i != indexs) {
                players[i].SetActive(false);
                ta[i].SetActive(false);
            }
        }
    }

    // 下一个角色按钮的显示
    public void NextButton() {
        indexs++;
        // Wraps forward, e.g. with 4 characters index 3 becomes 4 % 4 = 0.
        indexs %= length;
        UpdateCharacterShow();
    }

    // 上一个角色
    public void UpButton() {
        indexs--;
        if (indexs == -1) {
            // Stepping back from 0 gives -1, which is replaced by the last index.
            indexs = length - 1;
        }
        UpdateCharacterShow();
    }

    // 开始游戏按钮
    public void StartButton() {
        // 如果输入框为空 判断出输入者名子来
        if (string.IsNullOrEmpty(nickNames.value)) {
            tip.gameObject.SetActive(true);
            StartCoroutine(Hide());
        } else {
            // 把名字赋值给Datas(游戏全局数据)
            Datas._instance.ChangeNick(nickNames.value);
            // 切换场景
            ChangeScene._instance.ChangedScene(3);
            // 播放背景音乐
            Sound._instance.PlayBG("music1");
        }
    }

    /// <summary>
    /// Hides the empty-name tip again one second after StartButton showed it.
    /// </summary>
    IEnumerator Hide() {
        yield return new WaitForSeconds(1);
        tip.gameObject.SetActive(false);
    }

    // 名字的随机按钮
    public void RandomName() {
        // The upper bound is exclusive for ints, so every name can be picked.
        nickNames.value = names[Random.Range(0, names.Length)];
    }
}
