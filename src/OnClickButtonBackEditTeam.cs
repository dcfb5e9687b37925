/*
 * Saves the team when leaving the edit-team screen. Awake snapshots the user's team ids. After the
 * animation, OnClick compares the current team with that snapshot and sends it to the server only
 * if it changed. It then returns to the scene popped from the server's stack of previous scenes (a
 * back button with a non-empty stack), or loads levelName, optionally pushing the current scene
 * first.
 */
using UnityEngine;
using System.Collections;

public class OnClickButtonBackEditTeam : MonoBehaviour
{
    public ButtonAnimation scriptButtonAnimation;
    public bool isButtonBack;
    public bool toAddStackPreviousLevelsNames;
    public string levelName;
    public int[] previousTeam;

    void Awake()
    {
        previousTeam = new int[Singleton<User>.Instance.Team.Count];

        for (int i = 0; i < previousTeam.Length; i++)
        {
            previousTeam[i] = Singleton<User>.Instance.Team[i].User_runemal_id;
        }
    }

    private void OnEnable()
    {
        if (isButtonBack)
        {
            // A back button registers itself with the server singleton each time it is enabled.
            Singleton<Server_api>.Instance.scriptOnClickButtonBackEditTeam = this;
        }
    }

    public IEnumerator OnClick()
    {
        yield return StartCoroutine(scriptButtonAnimation.play());

        int[] team = new int[Singleton<User>.Instance.Team.Count];
        // A length difference marks the team as changed at once, so the loop below never reads
        // past the end of a shorter snapshot.
        bool modifiedTeam = previousTeam.Length != team.Length;

        for (int i = 0; i < team.Length; i++)
        {
            team[i] = Singleton<User>.Instance.Team[i].User_runemal_id;

            if (!modifiedTeam)
            {
                // For example, snapshot [5, 7] and team [5, 9] set this at i = 1.
                modifiedTeam = previousTeam[i] != team[i];
            }
        }

        if (modifiedTeam)
        {
            yield return StartCoroutine(Singleton<Server_api>.Instance.set_team(team));
        }

        if (isButtonBack)
        {
            if (Singleton<Server_api>.Instance.stackPreviousLevelsNames.Count > 0)
            {
                Singleton<Server_api>.Instance.cargaScena(Singleton<Server_api>.Instance.stackPreviousLevelsNames.Pop(), false);
            }
            else
            {
                loadLevel();
            }
        }
        else
        {
            loadLevel();
        }
    }
    
    private void loadLevel()
    {
        if (toAddStackPreviousLevelsNames)
        {
            Singleton<Server_api>.Instance.stackPreviousLevelsNames.Push(Application.loadedLevelName);
        }

        // An empty levelName loads nothing, though the push above has already happened.
        if (!string.IsNullOrEmpty(levelName))
        {
            Singleton<Server_api>.Instance.cargaScena(levelName, true);
        }
    }
}
