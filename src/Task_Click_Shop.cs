/*
 * A tutorial click step whose target is the meta-game shop button.
 */
using UnityEngine;
using UnityEngine.UI;

public class Task_Click_Shop : TutorialClickButton
{
    public override Button button
    {
        get { return UIMetaGame.instance.buttonShop; }
    }
}
