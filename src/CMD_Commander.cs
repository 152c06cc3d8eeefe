/*
 * Passes two configured command lists to GameCMD.Execute, one in Awake and one in Start, and skips
 * a list that is null or empty.
 */
using UnityEngine;

public class CMD_Commander : MonoBehaviour {

    [SerializeField]
    string[] commandsOnAwake;

    [SerializeField]
    string[] commandsOnStart;

    public void Awake()
    {
        if (commandsOnAwake != null && commandsOnAwake.Length > 0)
        {
            GameCMD.Execute(commandsOnAwake);
        }
    }

    void Start () {
        if(commandsOnStart != null && commandsOnStart.Length > 0)
        {
            GameCMD.Execute(commandsOnStart);
        }
	}
	
	void Update () {

	}
}
