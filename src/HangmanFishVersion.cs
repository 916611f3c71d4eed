using DG.Tweening;
using UnityEngine;
using EduUtils.Visual;
using EduUtils.GameUtil;
using EduUtils.Sound;
using EduUtils.Events;

/// <summary>
///     Joc doritul peste.
/// </summary>
public class HangmanFishVersion : EduUtils.Interface.MainGameScript
{
	/// <summary>
	///     Clip-ul de sunet audio pentru reusita.
	/// </summary>
	public AudioClip goodFX;

	/// <summary>
	///     Clip-ul de sunet audio pentru esuare.
	/// </summary>
	public AudioClip badFX;

	/// <summary>
	///     Clip-ul de sunet pentru pop.
	/// </summary>
	public AudioClip popFX;

	/// <summary>
	///     Efectul vizual pentru reusita.
	/// </summary>
	public ParticleSystemCleaner goodEffectPrefab;

	/// <summary>
	///     Efectu vizual pentru eseuare.
	/// </summary>
	public ParticleSystemCleaner breakEffectPrefab;

	/// <summary>
	///     Efect vizual pentru pop.
	/// </summary>
	public ParticleSystemCleaner popEffectPrefab;

	/// <summary>
	///     Efect vizual pentru click.
	/// </summary>
	public ParticleSystemCleaner clickEffectPrefab;

	/// <summary>
	///     Prefab dart.
	/// </summary>
	public GameObject dartPrefab;

	/// <summary>
	///     Array de litere.
	/// </summary>
	public GameObject[] letters;

	/// <summary>
	///     Secventa de obiecte silaba.
	/// </summary>
	public ObjectSequence silabe;

	/// <summary>
	///     Secevanta de obiecte silaba imagine.
	/// </summary>
	public ObjectSequence silabeImage;

	/// <summary>
	///     Transform-ul pestelui.
	/// </summary>
	public Transform fishTransform;

	/// <summary>
	///     Secventa de obiecte ale acvariului.
	/// </summary>
	public ObjectSequence fishTank;

	/// <summary>
	///     Array de obiecte pentru crapaturi.
	/// </summary>
	public GameObject[] fishTankCracks;

	/// <summary>
	///     Array de obiecte pentru litere.
	/// </summary>
	public MultiDimensionalSpriteArray[] letterObjects;

	/// <summary>
	///     Array multidimensional pentru balonase.
	/// </summary>
	public MultiDimensionalGameObjectArray[] balons;

	/// <summary>
	///     True in cazul in care se poate da click.
	/// </summary>
	public bool canClick;

	/// <summary>
	///     Randomizerul unui cuvant.
	/// </summary>
	private Randomizer rndWord;

	/// <summary>
	///     Index-ul silabei bune.
	/// </summary>
	private int goodSilabeIndex;

	/// <summary>
	///     Indicator pentru silabele puse.
	/// </summary>
	private int asked;

	/// <summary>
	///     Numarul de silabe ce trebuie asezate ca sa se incheie jocul cu succes.
	/// </summary>
	public int toAsk = 2;

	/// <summary>
	///     Valoarea initiala a X-ului pestelui.
	/// </summary>
	private float initialFishXCoord;

	/// <summary>
	///     Variabila temporara pentru valoarea X-ului pestelui.
	/// </summary>
	private float tempFishXCoord;

	/// <summary>
	///     Locul pestelui.
	/// </summary>
	public float fishLeftXCoord = -8.06f;

	/// <summary>
	///     Viteza de miscare a pestelui.
	/// </summary>
	public float fishMoveSpeed = 2f;

	/// <summary>
	///     Rotatia dartui.
	/// </summary>
	public float dartRotateAngle = 45f;

	/// <summary>
	///     Viteza de miscare a dartului.
	/// </summary>
	public float dartMoveSpeed = 0.5f;

	/// <summary>
	///     Indexul pentru crapatura.
	/// </summary>
	private int fishTankCrackIndex;

	/// <summary>
	///     Numarul de balonase.
	/// </summary>
	private int nrOfBalons;

	/// <summary>
	///     Managerul de sunet.
	/// </summary>
	private SoundManager sManager;

	/// <summary>
	///     Clip-ul sunetului bun.
	/// </summary>
	private SoundClip goodFXClip;

	/// <summary>
	///     Clip-ul sunetului esecului.
	/// </summary>
	private SoundClip badFXClip;

	/// <summary>
	///     Clip-ul sunetului de pop.
	/// </summary>
	private SoundClip popFXClip;

	/// <summary>
	///     Metoda unorr initializari.
	/// </summary>
	private void Start()
	{
		// Resetting before getInstance means the clips below are registered on a fresh manager, so
		// sounds left from a previous game are not reused.
		SoundManager.reset();
		sManager = SoundManager.getInstance();

		goodFXClip = sManager.addSound(this.goodFX, "SFX");
		badFXClip = sManager.addSound(this.badFX, "SFX");
		popFXClip = sManager.addSound(this.popFX, "SFX");
		foreach (GameObject g in letters)
		{
			// Every letter button routes to one handler; which letter was picked is read from the
			// ObjectSequence on the clicked object.
			g.GetOrAddComponent<MouseEventSystem>().MouseEvent += this.LetterClicked;
		}

		// Syllable indices come from the children of silabe, so silabe, silabeImage, letterObjects
		// and balons must all be ordered the same way.
		rndWord = new Randomizer(silabe.children, false);
		initialFishXCoord = fishTransform.position.x;
		tempFishXCoord = initialFishXCoord;

		// Scale x starts at -1 so the first MoveFish flips it to 1 while swimming toward
		// fishLeftXCoord.
		fishTransform.localScale = new Vector3(-1f, 1f, 1f);
		MoveFish();
		putQ();
	}

	/// <summary>
	///     Metoda ce se ocupa cu miscarea pestelui.
	/// </summary>
	private void MoveFish()
	{
		// Alternates the target between the start X and fishLeftXCoord; exact float equality works
		// because tempFishXCoord is only ever assigned one of these two values.
		tempFishXCoord = tempFishXCoord == initialFishXCoord ? this.fishLeftXCoord : initialFishXCoord;
		fishTransform.localScale = new Vector3(fishTransform.localScale.x == -1f ? 1f : -1f, 1f, 1f);
		// OnComplete calls MoveFish again, giving an endless back-and-forth that only DOKill on
		// fishTransform stops.
		fishTransform.DOMoveX(tempFishXCoord, fishMoveSpeed).SetEase(Ease.InOutQuad).OnComplete(MoveFish);
	}

	/// <summary>
	///     Metoda ce se apeleaza pentru butonul unei silabe.
	/// </summary>
	/// <param name="target">       Referinta catre obiectul cu care se intercatioeaza.    </param>
	/// <param name="type">         Tipul de eveniment.    </param>
	private void LetterClicked(GameObject target, EduUtils.Events.MouseEventType type)
	{
		if (type == EduUtils.Events.MouseEventType.UP && canClick == true)
		{
			int goodSilabeFound = 0;

			string aux = target.GetComponent<ObjectSequence>().CurrentChild.name;
			// One picked letter can match several bubbles of the syllable, and each still-active
			// matching bubble gets its own dart.
			for (int i = 0; i < letterObjects[goodSilabeIndex].elements.Length; i++)
			{
				// Bubbles already popped are inactive, so picking the same letter again counts as
				// a wrong pick and cracks the tank.
				if (balons[goodSilabeIndex][i].gameObject.activeSelf == true && aux == letterObjects[goodSilabeIndex][i].CurrentChild.name)
				{
					goodSilabeFound++;
					nrOfBalons--;
					// The dart starts 2 units left and 2 units up of the letter and flies onto it,
					// e.g. a letter at (1, 0) gets a dart from (-1, 2).
					Vector3 pos = new Vector3(letterObjects[goodSilabeIndex][i].transform.position.x - 2, letterObjects[goodSilabeIndex][i].transform.position.y + 2, 0);
					GameObject dart = Instantiate(dartPrefab, pos, Quaternion.identity);
					dart.transform.Rotate(new Vector3(0, 0, dartRotateAngle));

					dart.GetOrAddComponent<ColliderEventSystem>().TriggerEntered += DartTriggerEntered;
					dart.transform.DOMove(letterObjects[goodSilabeIndex][i].transform.position, dartMoveSpeed).SetEase(Ease.Linear);
				}
			}

			if (goodSilabeFound > 0)
			{
				// Clicks stay blocked until CanClick runs 0.5 s later, which gives the darts
				// (dartMoveSpeed seconds) time to pop their bubbles.
				canClick = false;
				Debug.Log("GOOD LETTER CLICKED");
				sManager.Play(goodFXClip);
				Instantiate(clickEffectPrefab, target.transform.position, Quaternion.identity);
				// Invoke looks the method up by name, so renaming CanClick breaks this call
				// silently.
				Invoke("CanClick", 0.5f);
			}
			else
			{
				Debug.Log("BAD LETTER CLICKED");
				sManager.Play(badFXClip);
				// fishTankCracks needs at least one entry; the index is checked only after use,
				// and the game ends on the pick that shows the last crack.
				fishTankCracks[fishTankCrackIndex].SetActive(true);
				fishTankCrackIndex++;

				if (fishTankCrackIndex >= fishTankCracks.Length)
				{
					fishTransform.DOKill();
					fishTransform.gameObject.SetActive(false);
					// Hides the crack group through its parent, so all cracks must share a parent
					// that holds nothing else needed after the tank breaks.
					fishTankCracks[0].transform.parent.gameObject.SetActive(false);
					canClick = false;

					fishTank.setCurrentChildIndex(1);
					Instantiate(breakEffectPrefab, fishTank.transform.position, Quaternion.identity).ParticleSystemDone += BreakEffectDone;
				}
			}
		}
	}

	/// <summary>
	///     Metoda care se ocupa cu actiunile la care s-a intrat in trigger.
	/// </summary>
	/// <param name="eventTarget">      Referinta catre obiectul de eveniment.    </param>
	/// <param name="other">            Referinta catre obiectul cu care s-a interactionate.    </param>
	private void DartTriggerEntered(ColliderEventSystem eventTarget, Collider2D other)
	{
		sManager.Play(popFXClip);
		Instantiate(popEffectPrefab, other.transform.position, Quaternion.identity);
		other.gameObject.SetActive(false);
		// The bubble hit must be one of the current syllable's balons, otherwise IndexOf returns
		// -1 and the letter lookup fails.
		int index = System.Array.IndexOf(balons[goodSilabeIndex].elements, other.gameObject);
		letterObjects[goodSilabeIndex][index].gameObject.SetActive(true);

		// Unsubscribing before Destroy keeps this handler from running again for the same dart.
		eventTarget.gameObject.GetComponent<ColliderEventSystem>().TriggerEntered -= DartTriggerEntered;
		Destroy(eventTarget.gameObject);
	}

	/// <summary>
	///     Metoda ce se ocupa cu faptul ca daca sunt toate baloanele pop atunci se paote da click din nou.
	/// </summary>
	private void CanClick()
	{
		// nrOfBalons was lowered when the darts were fired, so this is true once every bubble of
		// the syllable has a dart on its way, even before they hit.
		if (nrOfBalons <= 0)
		{
			Debug.Log("ALL BALLONS POPED!");
			sManager.Play(goodFXClip);
			Instantiate(goodEffectPrefab, silabeImage.transform.position, Quaternion.identity).ParticleSystemDone += AllBallonsPopedEffectDone;
		}
		else
		{
			canClick = true;
		}
	}


	/// <summary>
	///     Metoda care se asigura ca efectul vizual este terminat si poate da restart la nivel/
	/// </summary>
	private void AllBallonsPopedEffectDone(ParticleSystemEvent target)
	{
		// asked is increased in putQ before each question, so with toAsk = 2 the game ends well
		// after the second syllable is finished.
		if (asked >= toAsk)
		{
			fishTransform.DOKill();
			Debug.Log("END GAME GOOD");
			this.die(1);
		}
		else
		{
			// Cracks reset between syllables, so the allowed wrong picks apply to each syllable
			// separately.
			foreach (GameObject g in fishTankCracks)
			{
				if (g.activeSelf)
				{
					g.SetActive(false);
				}
			}
			fishTankCrackIndex = 0;

			putQ();
		}
	}

	/// <summary>
	///     Metoda care se ocupa cu sfarsitul de joc!
	/// </summary>
	private void BreakEffectDone(ParticleSystemEvent target)
	{
		Debug.Log("END GAME BAD");
		this.die(0);
	}

	/// <summary>
	///     Punerea intrebarii.
	/// </summary>
	private void putQ()
	{
		asked++;
		// When the randomizer runs out of syllables it is refilled, so syllables repeat once every
		// one has been used.
		if (!rndWord.randomRule.hasNumbersLeft())
		{
			rndWord.randomRule.Reset();
		}

		goodSilabeIndex = rndWord.getRandom(false);
		silabe.setCurrentChildIndex(goodSilabeIndex);
		silabeImage.setCurrentChildIndex(goodSilabeIndex);
		// The bubble count is the number of balons for this syllable, whatever letters they hold.
		nrOfBalons = balons[goodSilabeIndex].elements.Length;
		canClick = true;
	}
}
