/*
 * Victory result window: after the base start it resets the defeat streak to zero and adds one to
 * the victory streak.
 */
using UnityEngine;

public class UIWindowVictory : UIWindowCompleteLevel
{
    public static int countVictoryInRow;

    protected override void Start()
    {
        base.Start();

        UIWindowDefeat.countDefeatInRow = 0;
        countVictoryInRow++;
    }

    protected override bool isVictory { get { return true; } }
    protected override ID_Window idWindow { get { return ID_Window.WindowVictory; } }
}
