/*
 * Shows one runemal's portrait, name, HP, level and experience bar, and enables or disables the
 * information, change and clear buttons together. TeamInformation passes in the selected team
 * member, or null to blank the panel. The runemal is kept in currentRunemal so that OnEnable can
 * refresh its HP text whenever the panel is shown again.
 */
using UnityEngine;

public class RunemalInformation : MonoBehaviour
{
	public UITexture texturePortrait;
	public Shader greyShader;
	public Shader transparentColored;
	public UILabel[] labelsName;
	public UILabel labelHp;
	public UILabel[] labelsLevel;
	public UIProgressBar progressBarExp;

	public Runemal currentRunemal;

	public SetEnabledButton scriptSetEnabledButtonInformation;
	public SetEnabledButton scriptSetEnabledButtonChange;
	public SetEnabledButton scriptSetEnabledButtonClear;

	void Awake ()
	{
		// The buttons start disabled when the team is empty, because there is no runemal to act
		// on.
		setEnabledButtons(Singleton<User>.Instance.Team.Count > 0);
	}

	public void setEnabledButtons (bool enable)
	{
		if (enable)
		{
			scriptSetEnabledButtonInformation.enable();
			scriptSetEnabledButtonChange.enable();
			scriptSetEnabledButtonClear.enable();
		}
		else
		{
			scriptSetEnabledButtonInformation.disable();
			scriptSetEnabledButtonChange.disable();
			scriptSetEnabledButtonClear.disable();
		}
	}

	//Cuando se duerme, se actualiza la vida del Runemal que estábamos visualizando
	void OnEnable ()
	{
		if (currentRunemal != null)
		{
			labelHp.text = "HP - " + currentRunemal.Hp + "/" + currentRunemal.Default_hp_level;
		}
	}

	public void setRunemalInformation (Runemal runemal)
	{
		currentRunemal = runemal;

		if (runemal != null)
		{
			Singleton<ResourceManager>.Instance.setRunemalImage(texturePortrait, runemal.Runemal_id, ResourceManager.RunemalImageType.PORTRAIT);
			// A runemal at 0 HP gets the grey shader, and any other HP sets the normal one back.
			// This matters because the same texture is reused for each runemal.
			if (runemal.Hp == 0)
			{
				texturePortrait.shader = greyShader;
			}
			else
			{
				texturePortrait.shader = transparentColored;
			}
			foreach (UILabel l in labelsName)
			{
				l.text = runemal.Name;
			}
			// Only the second name label takes the element colour, so labelsName needs at least
			// two entries.
			labelsName[1].color = runemal.Element_color;
			labelHp.text = "HP - " + runemal.Hp + "/" + runemal.Default_hp_level;
			foreach (UILabel l in labelsLevel)
			{
				l.text = runemal.Level.ToString();
			}
			// Casting to float avoids integer division; for example, 30 of 120 experience gives
			// 0.25.
			progressBarExp.value = (float)runemal.Experience / (float)runemal.Max_experience;
		}
		else
		{
			// With no runemal, a fixed image is shown and every text is cleared.
			Singleton<ResourceManager>.Instance.setImage(texturePortrait, "other/fondoeditteam.bytes");
			texturePortrait.shader = transparentColored;
			foreach (UILabel l in labelsName)
			{
				l.text = string.Empty;
			}
			labelHp.text = string.Empty;
			foreach (UILabel l in labelsLevel)
			{
				l.text = string.Empty;
			}
			progressBarExp.value = 0;
		}
	}
}
