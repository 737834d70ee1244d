using UnityEngine;

public class EnemyHealth : MonoBehaviour
{
    public int id;
    public float totalHP = 200;
    public float currentHP = 200;
    public int exp = 200;
    public int coin = 1000;
    private Animator anim;
    public Transform pos,chuangsongmen;
    private UISlider slider;
    private HUDText hudText;
    public GameObject cube;
	void Awake () {
		
	}
	
	void Start () {
        GameObject go1;
        // The returned object holds the health bar slider, and the out parameter returns the
        // object carrying the floating damage text.
        GameObject go=HPBarManager._instance.GetHPBar(pos,out go1);
        slider = go.GetComponentInChildren<UISlider>();
        hudText = go1.GetComponent<HUDText>();

        anim = GetComponent<Animator>();  
    }
	
    
	void Update () {
		
	}
 
	//伤害值的运算
	public void TakeDamage (float damage)
	{
		// A dying enemy takes no more hits, so its death pays out once.
		if (currentHP <= 0) return;
		//损血
		currentHP -= damage;
		if (currentHP <= 0)
		{
            anim.SetTrigger("dead");
            // Destruction waits 1.23 seconds so the "dead" animation can play before the object
            // disappears.
            Destroy(gameObject,1.23f);
            PlayerInfo._instance.UpdatecurrentExp(exp);
            PlayerInfo._instance.UpdateMoney(coin);
            ContainerBottom._instance.SetExpSlider(PlayerInfo._instance.currentExp, PlayerInfo._instance.nextLevelExp);

            DamageWarning._instance.Hide();
		}
		//血量的百分比

		slider.value = currentHP / totalHP;
        // The damage is shown as a negative red number.
        hudText.Add(-damage, Color.red, 0.2f);

	}


    void OnDestroy() {
        // Only the enemy with id 3 reveals the cube, and only when it was killed, not when its scene unloads.
        if (id == 3 && currentHP <= 0) {
            cube.SetActive(true);
        }
    }
}
