/*
 * Counts kills reported by UserSaves.OnManualKilled. While each kill comes within the current
 * step's timeInterval of the previous one, it advances through killData. Each step shows that
 * entry's name, plays its clip and raises the ShowText animator flag for animationShowTime
 * seconds.
 */
using UnityEngine;
using UnityEngine.UI;

public class MultiKillCounter : MonoBehaviour {
    [System.Serializable]
	public struct MultiKillRevard
    {
        public float timeInterval;
        public int killRevard;
        public AudioClip killAudio;
        public string nameKill;
    }
    private int killsCounter = 0;
    private float killTimer = 0;
    private float animationShowTime = 2f;
    private float animationCurrentTime = 0;
    [SerializeField]
    private MultiKillRevard[] killData;
    private Text killText;
    private AudioSource audioSource;
    private Animator animator;

    private void OnEnable()
    {
        UserSaves.instance.OnManualKilled += CheckKillCount;
    }
    private void Start()
    {
        // The first kill is timed from this moment rather than from an earlier kill.
        killTimer = Time.time;
        killText = GetComponentInChildren<Text>();
        audioSource = GetComponent<AudioSource>();
        animator = GetComponent<Animator>();
    }

    private void OnDisable()
    {
        UserSaves.instance.OnManualKilled -= CheckKillCount;
    }
    /// <summary>
    /// The countdown clears ShowText once it runs out, and each new streak step restarts it at
    /// animationShowTime.
    /// </summary>
    private void Update()
    {
        animationCurrentTime -= Time.deltaTime;
        if (animationCurrentTime <= 0f)
        {           
            animator.SetBool("ShowText", false);
        }
    }

    /// <summary>
    /// Trace with three entries. A kill within killData[0].timeInterval of the previous one moves
    /// to step 1 and shows entry 1. Another within entry 1's interval shows entry 2. The next kill
    /// finds the counter at the last index, resets it to 0 and is checked against entry 0 again. A
    /// late kill resets the counter and blanks the text. killTimer is updated on every kill, so
    /// intervals are measured between consecutive kills.
    /// </summary>
    private void CheckKillCount()
    {
        if (killsCounter >= killData.Length - 1)
        {
            killsCounter = 0;
        }
        if (Time.time - killTimer <= killData[killsCounter].timeInterval)
        {
            killsCounter++;
            killText.text = killData[killsCounter].nameKill;
            audioSource.clip = killData[killsCounter].killAudio;
            audioSource.Play();
            animator.SetBool("ShowText", true);
            animationCurrentTime = animationShowTime;
        }
        else
        {
            killsCounter = 0;
            killText.text = " ";
        }
        killTimer = Time.time;
    }
}
