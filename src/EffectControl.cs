/*
 * Drives one visual effect, either a sprite animation or a particle effect, along with an optional
 * sound and a replacement atlas texture. Load fetches the sound and the texture asynchronously and
 * calls back only once both of its flags are set; the SetPlay and SetDurTimeLoop entry points both
 * start from Load. SetDurTimeLoop sets up a timed travel or stretch between two points, which
 * Update advances each frame through MoveTo. SetPlay instead plays the animation once and finishes
 * on its end event. Close stops everything and either fully retires the effect or only hides it,
 * depending on IsOverDlt.
 */
using UnityEngine;

public class EffectControl : MonoBehaviour
{
	public UISpriteAnimation spriteAnimation;
	public ParticleEffect particleSystem;
	public string alterTexture;
	public UISound effectSount;
	public string effectName;
	/// <summary>
	/// Remaining seconds of the delete countdown that ends in onDltFinish and Close; it is only
	/// counted down while m_effectDuration differs from m_MoveTime.
	/// </summary>
	private float d;
	/// <summary>
	/// Ratio m / m_MoveTime, which is 1 at the start of the move and 0 at its end.
	/// </summary>
	private float factor;
	private float effectDuration;
	/// <summary>
	/// Total duration in seconds; Update drives MoveTo only while this is above zero, and Close
	/// sets it back to zero.
	/// </summary>
	private float m_effectDuration;
	private float flytime;
	private Vector3 m_endPint;
	private Vector3 m_beginPint;
	public bool IsOverDlt = true;
	public bool IsAlive = true;
	public bool OnlyDeactivate;
	private UIWidget spriteWidget;
	private OnBack _onFinish;
	private OnBack onDltFinish;
	private GameObject _nowGO;
	private bool sountOver;
	private bool textureOver;
	private Vector3 flyEffectScale;
	private SkillEffectItem m_skill;
	private float LightningAtkPosY;
	/// <summary>
	/// Distance between the points in the XY plane only, used by SetDuration for moving effects.
	/// </summary>
	private float distance;
	private bool hasSound;
	private float m_MoveTime;
	/// <summary>
	/// Remaining seconds of the move; when it reaches zero, onFinish fires.
	/// </summary>
	private float m;
	public bool DisableClose;
	public bool IsParticleSystem;
	
	/// <summary>
	/// Converts the millisecond inputs to seconds and primes the two countdowns. It reads m_skill
	/// and distance, so SetDurTimeLoop must set them first. For AoeType 1 the countdowns are the
	/// raw durations; otherwise both become distance / (duration / 0.3), e.g. value 600 and
	/// distance 300 give flytime 2 and d = m = 150.
	/// </summary>
	private void SetDuration(int value, int fly)
	{
		this.m_effectDuration = value / 1000f;
		this.m_MoveTime = fly / 1000f;
		if (this.m_skill.AoeType == 1)
		{
			this.d = this.m_effectDuration;
			this.m = this.m_MoveTime;
		}
		else
		{
			this.flytime = this.m_effectDuration / 0.3f;
			this.d = this.distance / this.flytime;
			this.m = this.distance / this.flytime;
		}
	}
	
	private OnBack onFinish
	{
		get
		{
			return this._onFinish;
		}
		set
		{
			this._onFinish = value;
		}
	}
	
	/// <summary>
	/// Lazily caches the GameObject of the sprite animation, else that of the particle effect; it
	/// stays null, and is retried on each access, when neither is set.
	/// </summary>
	private GameObject nowGO
	{
		get
		{
			if (this._nowGO == null)
			{
				if (this.spriteAnimation != null)
				{
					this._nowGO = this.spriteAnimation.gameObject;
				}
				else if (this.particleSystem != null)
				{
					this._nowGO = this.particleSystem.gameObject;
				}
			}
			return this._nowGO;
		}
	}
	
	/// <summary>
	/// Finishes only when both sountOver and textureOver are set. Each branch sets its flag and
	/// calls OnLoad, so whichever part completes last triggers onFinish.
	/// </summary>
	public void Load(OnBack onFinish)
	{
		// The sound is fetched only when it has a name and is not already loaded; Close clears it
		// under IsOverDlt, which forces a reload next time.
		if (this.effectSount != null && this.effectSount.sound == null && !string.IsNullOrEmpty(this.effectSount.soundName))
		{
			this.effectSount.Load(this.effectSount.soundName, SoundType.Audio, false, delegate
			{
				// Stopped right after loading so that it stays silent until PlaySount.
				this.effectSount.Stop();
				this.sountOver = true;
				this.OnLoad(onFinish);
			}, false);
		}
		else
		{
			// OnLoad is not called here, because the texture branch below either calls it directly
			// or through its own callback.
			this.sountOver = true;
		}
		if (this.spriteAnimation != null && this.spriteAnimation.Sprite != null && !string.IsNullOrEmpty(this.alterTexture))
		{
			SingleAssetsManage.FindSingleAssetData(MonoMainScene.mono, this.alterTexture, AssetType.Effect, delegate (SingleAssetData data)
			{
				// A null asset leaves textureOver false, so onFinish is not called for this load.
				if (data != null)
				{
					this.spriteAnimation.Sprite.atlas.spriteMaterial.mainTexture = data.GetData<Texture2D>();
					this.textureOver = true;
					this.OnLoad(onFinish);
				}
			});
		}
		else
		{
			this.textureOver = true;
			this.OnLoad(onFinish);
		}
	}
	
	private void OnLoad(OnBack onFinish)
	{
		if (this.sountOver && this.textureOver && onFinish != null)
		{
			onFinish.Invoke();
		}
	}
	
	public void PlaySount()
	{
		if (this.effectSount != null && this.effectSount.sound != null)
		{
			this.effectSount.Play();
		}
	}
	
	/// <summary>
	/// Uses flytime for both the move and the total duration, with no delete callback. As a result,
	/// MoveTo closes the effect when the move ends and skips the d countdown.
	/// </summary>
	public void SetDurTimeLoop(SkillEffectItem skillEffectItem, string sound, int flytime, Vector3 attPoint, Vector3 endPoint, bool isLook, OnBack onFinish)
	{
		this.SetDurTimeLoop(skillEffectItem, sound, flytime, flytime, attPoint, endPoint, isLook, onFinish, null);
	}
	
	public void SetDurTimeLoop(SkillEffectItem skillEffectItem, string sount, int flytime, int durtime, Vector3 attPoint, Vector3 endPoint, bool isLook, OnBack onFinish, OnBack onDltFinish)
	{
		// Z is dropped so that depth differences do not lengthen the flight distance.
		this.distance = Vector3.Distance(new Vector3(attPoint.x, attPoint.y, 0f), new Vector3(endPoint.x, endPoint.y, 0f));
		this.m_beginPint = attPoint;
		this.m_endPint = endPoint;
		this.m_skill = skillEffectItem;
		this.flyEffectScale = base.transform.localScale;
		// Zero scale hides the effect until MoveTo writes a real scale.
		base.transform.localScale = new Vector3(0f, 0f, 0f);
		this.LightningAtkPosY = Vector3.Distance(this.m_beginPint, this.m_endPint);
		if (this.spriteAnimation != null)
		{
			this.spriteAnimation.loop = true;
		}
		// Must follow the assignments of distance and m_skill above, which SetDuration reads.
		this.SetDuration(durtime, flytime);
		if (isLook)
		{
			if (this.spriteAnimation != null)
			{
				this.spriteAnimation.loop = true;
				// Rotates the sprite so its up axis points from attPoint to endPoint. The angle
				// from vertical is atan2(|dx|, |dy|) in degrees, positive when the target is to
				// the left, and it is mirrored or offset by 180 degrees when the target lies
				// below. E.g. attPoint (0,0) and endPoint (1,-1) fall in the last case and give 45
				// + 180 = 225 degrees.
				if ((attPoint.x > endPoint.x || attPoint.x == endPoint.x) && attPoint.y <= endPoint.y)
				{
					base.transform.rotation = Quaternion.AngleAxis(Mathf.Atan2(Mathf.Abs(attPoint.x - endPoint.x), Mathf.Abs(attPoint.y - endPoint.y)) * 57.29578f, Vector3.forward);
				}
				else if (attPoint.x < endPoint.x && attPoint.y <= endPoint.y)
				{
					base.transform.rotation = Quaternion.AngleAxis(Mathf.Atan2(Mathf.Abs(attPoint.x - endPoint.x), Mathf.Abs(attPoint.y - endPoint.y)) * -57.29578f, Vector3.forward);
				}
				else if ((attPoint.x > endPoint.x || attPoint.x == endPoint.x) && attPoint.y >= endPoint.y)
				{
					base.transform.rotation = Quaternion.AngleAxis((-Mathf.Atan2(Mathf.Abs(attPoint.x - endPoint.x), Mathf.Abs(attPoint.y - endPoint.y)) + 3.1415927f) * 57.29578f, Vector3.forward);
				}
				else if (attPoint.x < endPoint.x && attPoint.y >= endPoint.y)
				{
					base.transform.rotation = Quaternion.AngleAxis((Mathf.Atan2(Mathf.Abs(attPoint.x - endPoint.x), Mathf.Abs(attPoint.y - endPoint.y)) + 3.1415927f) * 57.29578f, Vector3.forward);
				}
			}
			else if (this.particleSystem != null)
			{
				Debug.LogWarning("#$%Particles Rotation.....");
			}
		}
		this.onFinish = onFinish;
		this.onDltFinish = onDltFinish;
		// The new name is set before Load so that Load fetches this clip.
		this.effectSount.soundName = sount;
		this.hasSound = ((sount != null && sount != string.Empty) ? true : false);
		// Activation and sound wait until Load finishes.
		this.Load(delegate
		{
			this.SetPlay();
		});
	}
	
	/// <summary>
	/// Activates the effect and its visual child, and plays the sound only when hasSound is set.
	/// </summary>
	private void SetPlay()
	{
		// Diagnostic log of the first sprite's size and the texture's size, for this one atlas
		// only.
		if (this.alterTexture == "CardWakeAtlas")
		{
			Debug.LogWarning(string.Concat(new object[]
			{
				"CardWakeTexture : ",
				this.spriteAnimation.Sprite.atlas.spriteList[0].name,
				"  ",
				this.spriteAnimation.Sprite.atlas.spriteList[0].width,
				"  ",
				this.spriteAnimation.Sprite.atlas.spriteList[0].height,
				"  ",
				this.spriteAnimation.Sprite.atlas.spriteMaterial.mainTexture.width,
				"  ",
				this.spriteAnimation.Sprite.atlas.spriteMaterial.mainTexture.height
			}));
		}
		this.effectName = base.gameObject.name;
		base.gameObject.SetActive(true);
		if (this.nowGO != null)
		{
			this.nowGO.SetActive(true);
		}
		else
		{
			Debug.LogWarning("特效不存在：" + this.effectName);
		}
		if (this.hasSound)
		{
			this.PlaySount();
		}
	}
	
	/// <summary>
	/// Arranges a single, non-looping play whose end calls onFinish. Sprite animations call it and
	/// then Close from their finished event. Particle effects hand it to ParticleEffect's timer
	/// without closing. An effect with neither calls it at once, before SetPlay activates anything.
	/// </summary>
	private void SetOnePlay(OnBack onFinish)
	{
		this.effectName = base.gameObject.name;
		this.onFinish = onFinish;
		if (this.spriteAnimation != null)
		{
			this.spriteAnimation.loop = false;
			// Registered as a one-shot handler; the callback reads the onFinish field when it
			// fires, not when it is added.
			EventDelegate.Add(this.spriteAnimation.onFinished, delegate
			{
				if (this.onFinish != null)
				{
					this.onFinish.Invoke();
				}
				this.Close();
			}, true);
		}
		else if (this.particleSystem != null)
		{
			this.particleSystem.onFinish = this.onFinish;
		}
		else if (this.onFinish != null)
		{
			this.onFinish.Invoke();
		}
		this.SetPlay();
	}
	
	public void SetPlay(string sount, OnBack onFinish)
	{
		this.effectSount.soundName = sount;
		// Delete-on-close is always on here, and sound is on only for a non-empty name.
		this.SetPlay(true, (sount != null && sount != string.Empty) ? true : false, onFinish);
	}
	
	public void SetPlay(bool hasDlt, OnBack onFinish)
	{
		// Sound playback is assumed to be on.
		this.SetPlay(hasDlt, true, onFinish);
	}
	
	/// <summary>
	/// After Load, rewinds the sprite animation and stores the flags before SetOnePlay, since
	/// SetPlay reads hasSound and Close reads IsOverDlt.
	/// </summary>
	public void SetPlay(bool hasDlt, bool hasSount, OnBack onFinish)
	{
		this.Load(delegate
		{
			if (this.spriteAnimation != null)
			{
				this.spriteAnimation.ResetToBeginning();
			}
			this.IsOverDlt = hasDlt;
			this.hasSound = hasSount;
			this.SetOnePlay(onFinish);
		});
	}
	
	public void SetRotate(UIBattleCard card)
	{
		// Non-player cards get the effect turned 180 degrees.
		if (!card.IsPlayer)
		{
			base.transform.rotation = Quaternion.AngleAxis(180f, Vector3.forward);
		}
		else
		{
			base.transform.rotation = Quaternion.AngleAxis(0f, Vector3.forward);
		}
	}
	
	private void Update()
	{
		// Only SetDurTimeLoop sets m_effectDuration above zero, so one-shot plays never move.
		if (this.m_effectDuration > 0f)
		{
			this.MoveTo();
		}
	}
	
	/// <summary>
	/// Advances two countdowns by the frame time: m drives the move and fires onFinish, and d
	/// drives removal and fires onDltFinish.
	/// </summary>
	public void MoveTo()
	{
		if (this.m > 0f)
		{
			this.m -= Time.deltaTime;
			if ((double)this.m <= 0.0)
			{
				if (this.onFinish != null)
				{
					this.onFinish.Invoke();
				}
				// Equal durations mean there is no separate delete countdown, so the end of the
				// move also closes the effect.
				if (this.m_effectDuration == this.m_MoveTime)
				{
					this.Close();
				}
				// Clamped so that factor ends at exactly 0 and later frames skip this block.
				this.m = 0f;
			}
			this.factor = this.m / this.m_MoveTime;
			if (this.m_skill.AoeType == 1)
			{
				// AoeType 1 stretches along Y from 0 up to LightningAtkPosY while X and Z stay at
				// 1.
				base.transform.localScale = new Vector3(1f, this.LightningAtkPosY * (1f - this.factor), 1f);
			}
			else
			{
				// Moves linearly from m_beginPint to m_endPint while growing from half to full
				// scale and fading alpha in from 0.3 to 1; e.g. factor 0.5 gives the midpoint,
				// 0.75 of the scale and alpha 0.65.
				base.transform.position = this.m_beginPint * this.factor + this.m_endPint * (1f - this.factor);
				base.transform.localScale = this.flyEffectScale * (1f - 0.5f * this.factor);
				if (this.spriteAnimation != null)
				{
					this.spriteAnimation.Sprite.alpha = 1f - 0.7f * this.factor;
				}
			}
		}
		if (this.m_effectDuration != this.m_MoveTime && this.d > 0f)
		{
			this.d -= Time.deltaTime;
			if ((double)this.d <= 0.0)
			{
				if (this.onDltFinish != null)
				{
					this.onDltFinish.Invoke();
				}
				this.Close();
			}
		}
	}
	
	/// <summary>
	/// Ends per-frame movement and releases the replacement texture. With IsOverDlt it then retires
	/// the effect: hidden, IsAlive false, and the sound reference dropped so the next Load reloads
	/// it. Otherwise it only pauses, silences and hides the effect, keeping the loaded sound.
	/// </summary>
	public void Close()
	{
		this.m_effectDuration = 0f;
		if (!string.IsNullOrEmpty(this.alterTexture))
		{
			SingleAssetsManage.UnLoadAsset(this.alterTexture, AssetType.Effect);
		}
		if (this.IsOverDlt)
		{
			base.gameObject.SetActive(false);
			if (this.nowGO != null)
			{
				this.nowGO.SetActive(false);
			}
			this.IsAlive = false;
			if (this.effectSount != null)
			{
				this.effectSount.sound = null;
			}
		}
		else
		{
			if (this.spriteAnimation != null)
			{
				this.spriteAnimation.Pause();
			}
			if (this.effectSount != null)
			{
				this.effectSount.Stop();
			}
			base.gameObject.SetActive(false);
			if (this.nowGO != null)
			{
				this.nowGO.SetActive(false);
			}
		}
	}
	
	public void OnDisable()
	{
		// With DisableClose set, deactivating the object from elsewhere runs the same teardown as
		// Close.
		if (this.DisableClose)
		{
			this.Close();
		}
	}
}
