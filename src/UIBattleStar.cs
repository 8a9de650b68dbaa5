/*
 * Shows 0 to 3 result stars. Zero hides the whole object, and from the first star on, each extra
 * star appears 200 after the one before. Values outside 0–3 only activate starBG.
 */
using UnityEngine;

public class UIBattleStar : UIBase
{
	public GameObject FristStar;
	public GameObject SecondStar;
	public GameObject ThirdStar;
	public GameObject starBG;
	public void SetStar(int star)
	{
		// Activated even for 0 stars, though the object is then hidden.
		starBG.SetActive(true);
		switch (star)
		{
		case 0:
			this.gameObject.SetActive(false);
			break;
		case 1:
			this.gameObject.SetActive(true);
			FristStar.SetActive(true);
			SecondStar.SetActive(false);
			ThirdStar.SetActive(false);
			break;
		case 2:
			this.gameObject.SetActive(true);
			FristStar.SetActive(true);
			GTimer.AddTimer(MonoMainScene.mono, 200, (obj) => 
			                {
					SecondStar.SetActive(true);
				});
			ThirdStar.SetActive(false);
			break;
		case 3:
			this.gameObject.SetActive(true);
			FristStar.SetActive(true);
			// The second and third stars appear at 200 and 400, so they show one after the other.
			GTimer.AddTimer(MonoMainScene.mono, 200, (obj) => 
			                {
					SecondStar.SetActive(true);
				});
			GTimer.AddTimer(MonoMainScene.mono, 400, (obj) => 
			                {
					ThirdStar.SetActive(true);
				});
			break;
		}
	}
}
