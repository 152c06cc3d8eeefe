/*
 * A tutorial step on the casino's rotate button. It makes the next prize one use of mustHaveSpell
 * and ends when the casino reports that a rotation is complete. A click only hides this step's
 * object, so the step stays alive until the rotation finishes.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class Task_Click_Rotate : TutorialClickButton
{
    public ID_Spell mustHaveSpell = ID_Spell.Mine;

    public override Button button
    {
        get { return UIWindowCasino.instance.buttonExecuteRotate; }
    }

    protected override void Start()
    {
        base.Start();
        UIWindowCasino.Prize prize = new UIWindowCasino.Prize();
        prize.count = 1;
        prize.type = UIWindowCasino.ID_Prize_Type.SpellCount;
        prize.id_spell = mustHaveSpell;
        UIWindowCasino.instance.NextPrizeMustBeIt(prize);
        // Assigning the callback replaces any callback already set; it is reset to null before the
        // step ends.
        UIWindowCasino.instance.OnCompleteRotate = OnCompleteRotate;
    }
    void OnCompleteRotate()
    {
        UIWindowCasino.instance.OnCompleteRotate = null;
        CallBackAndDestroy();
    }

    protected override void OnClickToButton()
    {
        // Overriding the click handling keeps the step from ending on the click; it ends only
        // through OnCompleteRotate.
        gameObject.SetActive(false);
    }
}
