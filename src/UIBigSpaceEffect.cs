/*
 * Shows a skill banner: loads the card image and the background, and spells the skill name one
 * character per sprite. When SpaceBGFinish is triggered, it calls the stored callback and then
 * hides the banner.
 */
using UnityEngine;

public class UIBigSpaceEffect : MonoBehaviour
{
	public GameObject bigSpaceBG;
	public OnBack spaceBGFinish;
	public UISprite[] spriteName;
	public UIBackground spriteCard;
	public UIBackground spriteBG;
	
	public void SetPlay(string name, string cardICO, OnBack onFinish)
	{
		this.SplitSkillName(name, cardICO);
		this.bigSpaceBG.SetActive(true);
		this.spaceBGFinish = onFinish;
	}
	
	private void SplitSkillName(string skillName, string cardICO)
	{
		this.spriteCard.LoadDynamicSprite(cardICO + "_", MonoMainScene.mono, null);
		this.spriteBG.LoadDynamicSprite("BigSpaceBG", MonoMainScene.mono, null);
		this.spriteCard.AutoDisplay = false;
		this.spriteBG.AutoDisplay = false;
		// Each character becomes the sprite name of the matching slot, so the name needs no more
		// characters than spriteName has entries.
		char[] skillNameChars = skillName.ToCharArray();
		for (int i = 0; i < skillNameChars.Length; i++)
		{
			this.spriteName[i].spriteName = skillNameChars[i].ToString();
		}
	}
	
	public void SpaceBGFinish()
	{
		if (this.spaceBGFinish != null)
		{
			this.spaceBGFinish.Invoke();
		}
		this.Close();
	}
	
	private void Close()
	{
		this.bigSpaceBG.SetActive(false);
	}
}
