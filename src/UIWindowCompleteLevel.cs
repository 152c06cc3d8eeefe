/*
 * Base for end-of-level windows. On opening it works out a money bonus from stars, adds it to
 * saved money and, on victory, saves the stars. It then counts the total up on screen over two
 * seconds before enabling exit and restart. Subclasses supply isVictory and idWindow and can
 * extend the end of the count, and GiveDoubleAward adds the total a second time.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public abstract class UIWindowCompleteLevel : UIWindow
{
    public AudioSource soundSource;
    public Button buttonExit;
    public Button buttonRestart;
    public Text textCountScores;
    int sumRecervedMoney;
    protected abstract bool isVictory { get; }

    const float timeUpScores = 2f;
    protected abstract ID_Window idWindow { get; }
    protected override void Start()
    {
        base.Start();
        buttonExit.onClick.AddListener(OnClickExit);
        buttonRestart.onClick.AddListener(OnClickRestart);
        SetInteractibleButtons(false);
        StartCoroutine(ProgramUpScores());
        soundSource.Play();
        MusicBox.instance.audioPlayer.Pause();
    }

    protected virtual void SetInteractibleButtons(bool active)
    {
        buttonExit.interactable = active;
        buttonRestart.interactable = active;
    }

    protected virtual void OnClickExit()
    {
        // Coroutines are stopped before closing because CallBackHideDestoyWindow starts the
        // destroy coroutine, and the reverse order would cancel it.
        this.StopAllCoroutines();
        CallBackHideDestoyWindow();
        GamePlayManager.instance.ToMetaGameState();
    }

    private void OnClickRestart()
    {
        this.StopAllCoroutines();
        CallBackHideDestoyWindow();
        GamePlayManager.instance.RestartScene();
        MusicBox.instance.audioPlayer.UnPause();
    }

    IEnumerator ProgramUpScores()
    {
        // Read before SetCountStarsForCurrentLevel below, so this is the level's earlier record.
        int previousHasStarsInThisLevel = UserSaves.instance.GetCountStarsForLevel(UserSaves.instance.IndexSelectedLevel, UserSaves.instance.IndexSelectedSeason);
        float previousMoneyMod = GetModMoneyByStars(previousHasStarsInThisLevel);
        byte hasStarsByGame = GetStarsCountByGameResult();
        float currentMoneyMod = GetModMoneyByStars(hasStarsByGame);
        // Only an improvement pays extra. A victory going from 1 star (8) to 3 stars (10) gives 10
        // - 8 + 1 = 3, so 100 collected adds 200 for a total of 300. No improvement, or a defeat
        // where both mods are 2, gives 1 and adds nothing.
        float moneyMod = ((previousMoneyMod < currentMoneyMod) ? currentMoneyMod - previousMoneyMod + 1f : 1f);

        int collectedMoney = GamePlayManager.instance.CollectedMoney;
        int additionalMoney = (int)(collectedMoney * (moneyMod - 1));

        // Only the extra part goes into Money here. sumRecervedMoney also counts the collected
        // money.
        UserSaves.instance.Money += additionalMoney;
        sumRecervedMoney = additionalMoney + collectedMoney;
        Debug.Log(string.Format("Денег собрано {0} Дополнительно денег {1} Всего прибыль {2}", collectedMoney, additionalMoney, sumRecervedMoney));

        if (this is UIWindowVictory)
        {
            UserSaves.instance.SetCountStarsForCurrentLevel(GetStarsCountByGameResult());
        }

        float timePassed = 0;
        while (timePassed < timeUpScores)
        {
            yield return new WaitForEndOfFrame();
            // Time.deltaTime is scaled time. With a total of 300, about 150 shows after one
            // second.
            timePassed += Time.deltaTime;
            float coeff = timePassed / timeUpScores;
            textCountScores.text = ((int)(sumRecervedMoney * coeff)).ToString();
        }
        // coeff can pass 1 on the last frame, so the exact total is written after the loop.
        textCountScores.text = sumRecervedMoney.ToString();
        OnCompleteUpScore();
    }

    protected void GiveDoubleAward()
    {
        UserSaves.instance.Money += sumRecervedMoney;
        textCountScores.text = (sumRecervedMoney * 2).ToString();
        Debug.Log(string.Format("Собранные деньги удвоены, всего игрок получил: {0}", (sumRecervedMoney * 2).ToString()));
    }

    public byte GetStarsCountByGameResult()
    {
        // Stars come from Home's damageReceiver.progress: 0.95 gives 3, 0.8 gives 2, 0.6 gives 1,
        // and below 0.5 gives 0.
        float percentLife = Home.instance.damageReceiver.progress;
        if (percentLife >= 0.9f)
        {
            return 3;
        }
        else if (percentLife >= 0.7f && percentLife < 0.9f)
        {
            return 2;
        }
        else if (percentLife >= 0.5f && percentLife < 0.7f)
        {
            return 1;
        }
        return 0;
    }

    protected virtual void OnCompleteUpScore()
    {
        SetInteractibleButtons(true);
    }

    public float GetModMoneyByStars(int starsCount)
    {
        if (!isVictory)
        {
            return 2f;
        }
        switch (starsCount)
        {
            default: return 1f;
            case -1: return 1f;
            case 0: return 7f;
            case 1: return 8f;
            case 2: return 9f;
            case 3: return 10f;
        }
    }
}
