/*
 * Shows the player's manual-kill rank: the rank icon and its index, a bar filling toward the next
 * rank, and the kills still needed. UpdateCurrentRank runs once in Start and again whenever
 * UserSaves raises OnManualKilled while the object is enabled. Landing exactly on a rank threshold
 * also sets the animator's LevelUp flag, and Update clears that flag once three seconds have run
 * down.
 */
using UnityEngine;
using UnityEngine.UI;

public class ManualKillsScale : MonoBehaviour {

    [System.Serializable]
    struct ManualKillsRankData
    {
        public Sprite rankIcon;
        public int killsCount;
    }

    [SerializeField]
    ManualKillsRankData[] ManualKillsRank;

    [SerializeField]
    Image sliderProress;
    [SerializeField]
    Image imageProgress;
    [SerializeField]
    Text textProgress;
    [SerializeField]
    Text textKill;

    Animator animator;

    float currentAnimatioTime;
    float animationTme = 3.0f;

    int currentLevel;

    void Awake () {
		
	}

    void OnEnable()
    {
        UserSaves.instance.OnManualKilled += UpdateCurrentRank;
    }
    void OnDisable()
    {
        UserSaves.instance.OnManualKilled -= UpdateCurrentRank;
    }

    // Use this for initialization
    void Start () {

        animator = gameObject.GetComponentInChildren<Animator>();
        UpdateCurrentRank();
    }
	
	// Update is called once per frame
	void Update () {

        currentAnimatioTime -= Time.deltaTime;

        if(animator != null && currentAnimatioTime <= 0f)
        {
            animator.SetBool("LevelUp", false);
        }
    }

    void UpdateCurrentRank()
    {
        int manualKills = UserSaves.instance.ManualKills;
        // Example with thresholds 0, 10, 25: 13 kills falls between entries 1 and 2, giving index
        // 1, a fill of (13-10)/(25-10)=0.2 and 12 kills left. Exactly 10 kills gives a fill of 0,
        // 15 left and a level-up. A count below the first threshold or above the last matches
        // neither branch, so the display keeps its previous values.
        for (int i = 0; i < ManualKillsRank.Length; i++)
        {
            if(manualKills == ManualKillsRank[i].killsCount)
            {
                Debug.Log (gameObject.name);
                textProgress.text = i.ToString();
                imageProgress.sprite = ManualKillsRank[i].rankIcon;
                // The bar fills from this rank toward entry i+1; on the last rank it is full. Ranks
                // must be sorted by ascending killsCount.
                bool isLastRank = i + 1 == ManualKillsRank.Length;
                float result = isLastRank ? 1f : (float)(manualKills - (ManualKillsRank[i].killsCount))/(ManualKillsRank[i+1].killsCount - ManualKillsRank[i].killsCount);
                sliderProress.fillAmount = result;
                Debug.Log(i + " " + currentLevel);
                currentLevel++;
                animator.SetBool("LevelUp", true);
                currentAnimatioTime = animationTme;
                textKill.text = isLastRank ? "0" : (ManualKillsRank[i+1].killsCount - manualKills).ToString();
                break;
            }
            else if ((i + 1 < ManualKillsRank.Length) && manualKills > ManualKillsRank[i].killsCount && manualKills < ManualKillsRank[i + 1].killsCount)
            {
                textProgress.text = i.ToString();
                float result = (float)(manualKills - (ManualKillsRank[i].killsCount)) / (ManualKillsRank[i + 1].killsCount - ManualKillsRank[i].killsCount);
                sliderProress.fillAmount = result;
                imageProgress.sprite = ManualKillsRank[i].rankIcon;
                Debug.Log(result);
                textKill.text = (ManualKillsRank[i + 1].killsCount - manualKills).ToString();
                break;
            }
        }
    }
}
