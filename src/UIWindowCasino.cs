/*
 * Runs a prize wheel paid for with spins. Prize groups supply random prizes that fill the wheel's
 * slots. A spin charges the price, plays the rotation animation and runs ProgrammRotating, which
 * takes the prize of whichever slot last reported a pointer enter, highlights it, flies an icon to
 * the shop button, grants it and refills the wheel. On the first visit, a chain of tutorial tasks
 * runs with only the spin button usable. NextPrizeMustBeIt lets a caller force the next outcome.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UIWindowCasino : MonoBehaviour
{
    #region SERIALIZE
    public static UIWindowCasino instance;

    public PriceBySpins priceOneRotate;

    public SlotReeelOfCasino[] slots;
    public PrizeGroup[] prizeGroups;

    public Sprite spriteIcomCoin;
    public Sprite spriteIconSpin;
    public Sprite spriteIconResurrection;
    public ConfigWeaponsList configSpells;

    public Button buttonExecuteRotate;
    public Button buttonReFillReel;
    public Button buttonToMenu;
    public Button buttonToShop;
    public Text textCountSpins;

    public Animator anim;

    public GameObject prefabGlowSegment;
    public AudioSource soundSpin;
    public AudioSource soundClick;
    public TaskMove prizeIndicator;

    public GameObject prefabGirlAndCasino;

    public TutorialTaskBase[] prefabsOfTutorial;
    #endregion

    public enum ID_Prize_Type
    {
        Money,
        Spin,
        Resurrection,
        SpellCount
    }
    [Serializable]
    public struct Prize
    {
        public string name;
        public ID_Prize_Type type;
        public ID_Spell id_spell;
        public int count;

        public void GivePrizeToPlayer()
        {
            Debug.Log("Give prize = " + name);
            if (type == ID_Prize_Type.Money)
            {
                UserSaves.instance.Money += count;
            }
            else if (type == ID_Prize_Type.Resurrection)
            {
                UserSaves.instance.CountResurrection += count;
            }
            else if (type == ID_Prize_Type.Spin)
            {
                UserSaves.instance.Spins += count;
            }
            else if (type == ID_Prize_Type.SpellCount)
            {
                UserSaves.instance.AddCountSpell(id_spell, count);
            }
        }
    }

    [Serializable]
    public struct PrizeGroup
    {
        public string name;
        /// <summary>
        /// How many slots this group fills; ChooseRandomPrizes takes groups in array order until
        /// every slot is filled.
        /// </summary>
        public int countPrizesFromThisGroup;
        public Prize[] prizes;

        public Prize GetRandomPrize()
        {
            // Integer Random.Range excludes the upper bound, so every prize index can come up and
            // repeats are possible; an empty prizes array throws.
            return prizes[UnityEngine.Random.Range(0, prizes.Length)];
        }
    }



    /// <summary>
    /// Total spin time in seconds. The random extra rotation is applied after timeUntilMaxSpeed,
    /// leaving 3.533 s before the result is shown.
    /// </summary>
    private const float timeRotateReel = 4.033f;
    private const float timeUntilMaxSpeed = 0.5f;
    /// <summary>
    /// Slot pointer-enter events update these while the wheel turns, so they hold whichever slot
    /// last passed the pointer when the coroutine reads them.
    /// </summary>
    private Prize selectedPrize;
    private int indexSelectedSlot;

    private void Awake()
    {
        instance = this;
        prizeIndicator.gameObject.SetActive(false);
    }

    private void Start()
    {
        if(UserSaves.instance.GetAbstractStringState("CasinoTutorCompleted") == false)
        {
            SetInteractibleButtons(false);
            // Until the tutorial finishes, only spinning is allowed; TaskCompleted re-enables the
            // rest.
            buttonExecuteRotate.interactable = true;

            TryCreateCurrentTaskTutor();
        }

        Instantiate(prefabGirlAndCasino);

        buttonToMenu.onClick.AddListener(() =>
        {
            SetInteractibleButtons(false);
            GeneralManager.LoadGamePlay();
            GPS_CloudSaver.PushGameDataToCloud();
        });

        buttonExecuteRotate.onClick.AddListener(() =>
        {
            // All buttons stay disabled until ProgrammRotating finishes. The coroutine starts
            // before payment, but its first step is a wait, so the spins are deducted before any
            // result is read.
            if (priceOneRotate.EnoughForPurchase)
            {
                SetInteractibleButtons(false);
                anim.SetTrigger("Rotate");
                StartCoroutine(ProgrammRotating());
                priceOneRotate.TakePaid();
                soundSpin.Play();
            }
            else
            {
                // With too few spins, the buy-spins window opens instead.
                UIFactory.MakeWindow(ID_Window.UIWindowBuySpins);
            }
        });

        buttonReFillReel.onClick.AddListener(() =>
        {
            FillSlotsByRandom();
        });

        buttonToShop.onClick.AddListener(() =>
        {
            // The menu button stays hidden until the shop window completes and OnCoseWindowShop
            // restores it.
            buttonToMenu.gameObject.SetActive(false);
            soundClick.Play();
            SetInteractibleButtons(false);
            UIFactory.MakeWindow(ID_Window.UIWindowShop, OnCoseWindowShop);
        });

        FillSlotsByRandom();

        for (int s = 0; s < slots.Length; s++)
        {
            slots[s].OnPointerEnter += OnPointerEnterToSlot;
        }

        UserSaves.instance.OnSpinsChanged += OnSpinsChanged;
        UpdateCountSpins();
    }

    private void OnDestroy()
    {
        UserSaves.instance.OnSpinsChanged -= OnSpinsChanged;
    }

    private void TryCreateCurrentTaskTutor()
    {
        if (prefabsOfTutorial != null && prefabsOfTutorial.Length > 0)
        {
            // countCompletedTutors indexes the next task, so tasks run one at a time in array
            // order, each created when the previous one reports completion.
            var task = Instantiate<TutorialTaskBase>(prefabsOfTutorial[countCompletedTutors]);
            task.OnCallBack += TaskCompleted;
        }
    }

    private int countCompletedTutors;

    private void TaskCompleted()
    {
        countCompletedTutors++;
        if (countCompletedTutors == prefabsOfTutorial.Length)
        {
            UserSaves.instance.SetAbstractStringState(true, "CasinoTutorCompleted");
            SetInteractibleButtons(true);
        }
        else
        {
            TryCreateCurrentTaskTutor();
        }
    }

    private bool fakePrizeRandomazer = false;

    public void NextPrizeMustBeIt(Prize prize)
    {
        fakePrizeRandomazer = true;
        // Overwrites slot 5, so the wheel needs at least six slots. While the flag is set, the
        // coroutine skips its random extra rotation and clears the flag when the spin ends.
        slots[5].Fill(prize, GetSpriteOfPrize(prize), 5);
    }

    public void SetInteractibleButtons(bool active)
    {
        buttonReFillReel.interactable = active;
        buttonToMenu.interactable = active;
        buttonExecuteRotate.interactable = active;
        buttonToShop.interactable = active;
    }

    private void OnCoseWindowShop()
    {
        buttonToMenu.gameObject.SetActive(true);
        SetInteractibleButtons(true);
    }

    private void OnSpinsChanged()
    {
        UpdateCountSpins();
    }

    private void UpdateCountSpins()
    {
        textCountSpins.text = UserSaves.instance.Spins.ToString();
    }


    private void OnPointerEnterToSlot(Prize prize, int _indexSlot)
    {
        selectedPrize = prize;
        indexSelectedSlot = _indexSlot;
    }

    private void FillSlotsByRandom()
    {
        var randomPrizes = ChooseRandomPrizes();
        for (int i = 0; i < randomPrizes.Length; i++)
        {
            slots[i].Fill(randomPrizes[i], GetSpriteOfPrize(randomPrizes[i]), i);
        }
    }

    private Prize[] ChooseRandomPrizes()
    {
        var listReturn = new List<Prize>();
        for (int i = 0; i < prizeGroups.Length; i++)
        {
            for (int t = 0; t < prizeGroups[i].countPrizesFromThisGroup; t++)
            {
                listReturn.Add(prizeGroups[i].GetRandomPrize());
                // Stops as soon as the slot count is reached: with 8 slots and group counts of 3,
                // 3 and 4, the last group contributes only 2. If the counts sum to fewer than the
                // slots, the remaining slots keep their previous prizes.
                if (listReturn.Count == slots.Length)
                    return listReturn.ToArray();
            }
        }
        return listReturn.ToArray();
    }

    private Sprite GetSpriteOfPrize(Prize prize)
    {
        if (prize.type == ID_Prize_Type.Money)
        {
            return spriteIcomCoin;
        }
        else if (prize.type == ID_Prize_Type.Resurrection)
        {
            return spriteIconResurrection;
        }
        else if (prize.type == ID_Prize_Type.Spin)
        {
            return spriteIconSpin;
        }
        else if (prize.type == ID_Prize_Type.SpellCount)
        {
            // Spell icons come from the config lookup by spell id; any other type falls back to
            // the coin icon.
            return configSpells.DictSpells[prize.id_spell].sprite;
        }

        return spriteIcomCoin;
    }

    public Action OnCompleteRotate;

    private IEnumerator ProgrammRotating()
    {
        yield return new WaitForSeconds(timeUntilMaxSpeed);
        if (fakePrizeRandomazer == false)
        {
            // The integer range gives an extra turn of -360 to 359 degrees, so the landing slot is
            // unpredictable.
            anim.transform.Rotate(0, 0, UnityEngine.Random.Range(-360, 360));
        }

        yield return new WaitForSeconds(timeRotateReel - timeUntilMaxSpeed);
        var go = Instantiate(prefabGlowSegment, anim.transform);
        go.transform.localPosition = Vector2.zero;
        float stepRotate = 360f / slots.Length;
        // Each slot covers 360/slots.Length degrees: with 8 slots the step is 45, so slot 3 gets
        // its glow at 135 degrees.
        go.transform.localEulerAngles = new Vector3(0, 0, stepRotate * indexSelectedSlot);
        yield return new WaitForSeconds(1f);

        prizeIndicator.gameObject.transform.position = slots[indexSelectedSlot].imageItem.transform.position;
        prizeIndicator.spriteRender.sprite = GetSpriteOfPrize(selectedPrize);
        yield return StartCoroutine(prizeIndicator.ProgramMoveToPos(buttonToShop.transform.position));

        // The buttons are re-enabled and the prize granted only after the indicator finishes
        // moving. The wheel is refilled and the forced-prize flag cleared before OnCompleteRotate
        // fires.
        SetInteractibleButtons(true);
        selectedPrize.GivePrizeToPlayer();

        FillSlotsByRandom();
        fakePrizeRandomazer = false;
        OnCompleteRotate?.Invoke();
    }
}

[Serializable]
public class PriceBySpins : PriceBase
{
    public int spins;
    /// <summary>
    /// Spin prices are checked and paid against the saved spin count.
    /// </summary>
    public override bool EnoughForPurchase => UserSaves.instance.Spins >= spins;

    public override void TakePaid()
    {
        UserSaves.instance.Spins -= spins;
    }
}
