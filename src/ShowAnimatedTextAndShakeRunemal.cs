/*
 * Shows a floating damage or heal number over a runemal, shakes the runemal on damage, and also
 * writes the new life into the game state. The constructor picks the color and text from the
 * signed value. animation() then stores the life on the user's team or the quest enemy, clearing
 * states at zero. Next it spawns the text prefab under the Particles object and loops until the
 * text has faded and the shake time has run out. The scene objects and the prefab are looked up by
 * tag, name and resource path for every new instance.
 */
using System;
using System.Collections;
using UnityEngine;

public class ShowAnimatedTextAndShakeRunemal {
    private bool shake = false;
    private bool hasToRefreshTeamHp = false;
    private bool hasToRefreshEnemiesHp = false;
    private int target;
    private int lifeNewValue;
    private Transform elementToMove;
    private int player;
    private Color color;
    private string textToPrint;
    private GameObject clone;
    private VisualTeamRunemal visualTeamRunemal = GameObject.FindWithTag("Team").GetComponent<VisualTeamRunemal>();
    private VisualEnemiesRunemal visualEnemiesRunemal = GameObject.FindWithTag("Enemies").GetComponent<VisualEnemiesRunemal>();
    private GameObject prefabDamageHealText = Resources.Load("DamageHealText") as GameObject;
    private Transform transformParticles = GameObject.Find("Particles").transform;
    /// <summary>
    /// Each frame the text rises 0.3 local units whatever the frame rate, while alpha drops 0.6 per
    /// second, so a label starting at alpha 1 lasts about 1.7 s.
    /// </summary>
    private float positionIncrement = 0.3f, alphaDecrement = 0.6f;

    
    public ShowAnimatedTextAndShakeRunemal(Transform elementToMove, int target, int lifeNewValue, int intToPrint, int player) {
        // Only negative values, which are damage, shake the runemal.
        this.shake = intToPrint < 0;
        this.elementToMove = elementToMove;
        this.target = target;
        this.lifeNewValue = lifeNewValue;
        formatTextToPrint(intToPrint);
        this.player = player;
    }

    /// <summary>
    /// Negative values are shown in red as their absolute value, so -25 prints "25"; positive
    /// values are green and zero is white.
    /// </summary>
    private void formatTextToPrint(int intToPrint) {
        if (intToPrint < 0) {
            color = Color.red;
            intToPrint *= -1;
        } else if (intToPrint > 0) {
            color = Color.green;
        } else {
            color = Color.white;
        }
        textToPrint = intToPrint.ToString();
    }

    /// <summary>
    /// Team targets shake for 0.5 s and also get Time_hp from Information_turn's reference time;
    /// enemy targets shake for 1.5 s.
    /// </summary>
    public IEnumerator animation() {
        Vector3 originalLocalPosition = elementToMove.localPosition;
        UILabel label = null;
        float shakeTime;
        if (player == 0) {
            shakeTime = 0.5f;
            visualTeamRunemal.refreshTeamHp(target, lifeNewValue);
            Singleton<User>.Instance.Team[target].Hp = lifeNewValue;
            Singleton<User>.Instance.Team[target].Time_hp = Singleton<Information_turn>.Instance.Time_reference;
            if (lifeNewValue == 0) {
                Singleton<User>.Instance.Team[target].States.Clear();
            }
        } else {
            shakeTime = 1.5f;
            visualEnemiesRunemal.refreshEnemiesHp(target, lifeNewValue);
            Singleton<Current_quest>.Instance.Quest.Combat.Enemies[target].Hp = lifeNewValue;
            if (lifeNewValue == 0) {
                Singleton<Current_quest>.Instance.Quest.Combat.Enemies[target].States.Clear();
            }
        }
        clone = GameObject.Instantiate(prefabDamageHealText, elementToMove.position, Quaternion.identity) as GameObject;
        label = clone.GetComponent<UILabel>();
        label.depth = 20;
        label.text = textToPrint;
        label.color = color;
        clone.transform.parent = transformParticles;
        // Offsets are in local units under Particles: team text sits lowest, enemy text higher,
        // and boss text is moved left and up.
        if (player == 0) {
            clone.transform.localPosition += new Vector3(0, 35, 0);
        } else if (Singleton<Current_quest>.Instance.Quest.Combat.Is_boss) {
            clone.transform.localPosition += new Vector3(-150, 100, 0);
        } else {
            clone.transform.localPosition += new Vector3(0, 57, 0);
        }
        bool printText = true;
        float time = Time.time;
        while (printText || shake) {
            if (printText) {
                clone.transform.localPosition += new Vector3(0, positionIncrement, 0);
                if (label.alpha > 0) {
                    label.alpha -= alphaDecrement * Time.deltaTime;
                } else {
                    label.alpha = 0;
                    printText = false;
                    GameObject.Destroy(clone);
                }
            }
            if (shake) {
                // Within shakeTime the runemal is offset each frame from its starting local
                // position by a random point of radius up to 2.
                if (shakeTime > Time.time - time) {
                    Vector2 randomCircle = UnityEngine.Random.insideUnitCircle * 2;
                    elementToMove.localPosition = originalLocalPosition + new Vector3(randomCircle.x, randomCircle.y, 0);
                } else {
                    shake = false;
                    elementToMove.localPosition = Vector3.zero;
                }
            }
            // While the time scale is zero the label is hidden and the loop waits frame by frame.
            while (Time.timeScale == 0) {
                clone.SetActive(false);
                yield return null;
            }
            // Skips reactivation once the label is destroyed, since Unity's == reports destroyed
            // objects as null.
            if(clone != null) {
                clone.SetActive(true);
            }
            yield return new WaitForEndOfFrame();
        }
    }
}
