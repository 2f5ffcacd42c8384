/*
 * Runs a four-horse race bet. restartScene resets the view, onToggleChange picks a horse, and
 * StartRace gives each horse a random run time and starts the walk. Update moves the horses along
 * their lanes and fills the podium with the first three finishers. When the fourth horse finishes,
 * payCheck pays the bet times the multiplier for the selected horse's place and saves.
 */
using UnityEngine;

public class Gambling : MonoBehaviour {
	public GameObject[] horses;
	public GameObject[] finish;
	public GameObject[] gotoAfhterFinish;
	public GameObject[] start;

	private float[] speed;
	
	public UIToggle[] betsButtons;
	
	public float[] delayAfterFinish;
	
	public GameObject[] podiumPlaces;
	private int currentPlace;
	public GameObject podium;
	public GameObject zaklady;
	public GameObject obstawiles;
	
	public GameObject buttonStart;
	public GameObject buttonRestart;
	
	
	
	public int selectedHorse;
	
	/// <summary>
	/// Indexed by horse, this holds the 0-based place that horse finished in, or -1 before it
	/// finishes.
	/// </summary>
	public int[] winningHorse;
	public float[] finishTime;
	public bool[] finishHorse;
	
	public GameObject[] signSprites;
	public CitySceneAddSubSlider horseBets;
	public UILabel winLabel;
	public UILabel winLabel2;
	public UILabel betLabel;
	public CustomRaceSprite betFace;
	public CustomRaceSprite betColor;
	
	public AudioClip wygrana;
	public AudioClip przegrana;
	public AudioClip horsewalk;
	
	private Game_Resources gameResources;
	
	public float[] winMultiplayer;
	
	private float  delay;
	private bool startRace;
	
	// Use this for initialization
	void Awake () {
		selectedHorse = 0;
		winningHorse = new int[4];
		finishTime = new float[4];
		finishHorse = new bool[4];
		delayAfterFinish = new float[4];
		gameResources = Game_Resources.Instance;
		speed = new float[4];
		// Awake replaces the public arrays with four fresh entries, so inspector values are lost.
		// horses, start and finish need at least four entries.
		for (int i =0;i<4;i++){
			delayAfterFinish[i] = 0;
			finishTime[i] = 0;
			winningHorse[i] = -1;
			finishHorse[i] = false;
			UnitAnimations anim = horses[i].GetComponentInChildren<UnitAnimations>();
			anim.standToAnim(start[i].transform.position-finish[i].transform.position);
			horses[i].transform.position = start[i].transform.position;
			
		}
	}
	
	void Start() {
		restartScene();
	}
	
	// Update is called once per frame
	void Update () {
		if (startRace) {
			delay+=Time.deltaTime;
			
			for (int i =0;i<4;i++){
				if (delay/speed[i] <= 1) {
					horses[i].transform.position = Vector3.Lerp(start[i].transform.position, finish[i].transform.position, delay/speed[i]);
					
				}
				// Progress of 1 or more means the horse has finished; at exactly 1, both branches
				// run.
				if (delay/speed[i] >= 1) {
					
					podium.SetActive(true);
					
					if (!finishHorse[i] ){
						
						if (winningHorse[i]<0) {
							winningHorse[i] = currentPlace;
						}
						
						Debug.Log("Winner"+winningHorse);
						finishHorse[i] = true;
						finishTime[i] = delay;
						// The first three finishers are shown on the podium, with the portrait
						// race cast from the horse index. The fourth finisher has place 3 and
						// triggers payCheck.
						if (currentPlace<3) {
							podiumPlaces[currentPlace].SetActive(true);
							CustomRaceSprite portrait = podiumPlaces[currentPlace].GetComponentInChildren<CustomRaceSprite>();
							portrait.spriteRace = (ArmySettings.Race) i;
							portrait.changeSprite();
							currentPlace++;
						} else {
							payCheck();
						}
						
						
					}
					
				}
			}
		}
		
		for (int i =0;i<4;i++){
			if (finishHorse[i]) {
				delayAfterFinish[i]+=Time.deltaTime;
				// This loop runs even after payCheck stops the race. Finished horses walk on to
				// gotoAfhterFinish over half their run time, and Vector3.Lerp clamps them there.
				horses[i].transform.position = Vector3.Lerp(finish[i].transform.position, gotoAfhterFinish[i].transform.position, (delayAfterFinish[i]/(speed[i]/2)));
			}
			
		}
	}
	private void payCheck() {
		// The bet is paid into costValue[0]. For example, a bet of 200 on a horse that placed
		// second uses winMultiplayer[1]; at 1.5, that adds 300. The result is truncated to an int.
		float winMult = winMultiplayer[winningHorse[selectedHorse]];
			Debug.Log("payCheck:"+winningHorse[selectedHorse]+":"+selectedHorse+":"+winMult);
			int resWon = (int) (winMult*gameResources.getValue (horseBets.mainValue));
			if (resWon>100000) {
				SA_Singleton<UM_GameServiceManager>.Instance.UnlockAchievement("emg.100000win");
			}
			winLabel.text = resWon.ToString();
			int curr = gameResources.getValue(horseBets.costValue[0]);
			gameResources.setValue(horseBets.costValue[0],curr+resWon);
		if (winMult >= 1f) {
			PlaySound(true);
		} else {
			PlaySound(false);
		}
		startRace = false;
		buttonRestart.SetActive(true);
		gameResources.Save();
	}
	
	private void PlaySound(bool win){
		AudioSource sound = GetComponent<AudioSource>();
		AudioClip clip;
		if (win) {
			clip = wygrana;
			sound.loop=false;
			
		}else {
			clip = przegrana;
			sound.loop=false;
		}
		// The clip is swapped and played only when it differs from the current one, which replaces
		// the looping walk clip set by StartRace.
		if (sound.clip != clip) {
			sound.clip = clip;
			sound.Play();
		}
	}

	public void restartScene(){
		if (gameResources) {
			gameResources.setValue(horseBets.mainValue, 0);
		}
		horseBets.setSliderValue(0);
		
		startRace = false;
		// reset widoku
		// 1 signs of horses
		for (int i=0; i<signSprites.Length;i++) {
			signSprites[i].SetActive(false);
		}
		if (selectedHorse<signSprites.Length && selectedHorse>=0) {
		signSprites[selectedHorse].SetActive(true);
		}
		
		delay = 0;
		// 2 main panels
		zaklady.SetActive(true);
		obstawiles.SetActive(false);
		buttonRestart.SetActive(false);
		buttonStart.SetActive(true);
		winLabel.gameObject.SetActive(false);

		winLabel2.gameObject.SetActive(false);
		currentPlace = 0;
		for (int i =0;i<3;i++) {
			podiumPlaces[i].SetActive(false);
		}
		
		for (int i =0;i<4;i++){
			UnitAnimations anim = horses[i].GetComponentInChildren<UnitAnimations>();
			if (anim) {
				anim.standToAnim(start[i].transform.position-finish[i].transform.position);
			}
			
			horses[i].transform.position = start[i].transform.position;
			delayAfterFinish[i] = 0;
			finishTime[i] = 0;
			winningHorse[i] = -1;
			finishHorse[i] = false;
			
		}
	}
	
	public void StartRace() {
		winLabel.gameObject.SetActive(true);
		winLabel2.gameObject.SetActive(true);
		winLabel.text = "0";
		int currBet = gameResources.getValue(horseBets.mainValue);
		betLabel.text = currBet.ToString();
		betFace.updateSpriteManual((ArmySettings.Race) selectedHorse);
		betColor.updateSpriteManual((ArmySettings.Race) selectedHorse);
		
		
		buttonStart.SetActive(false);
		buttonRestart.SetActive(false);
		startRace = true;
		delay = 0;
		currentPlace = 0;
		zaklady.SetActive(false);
		obstawiles.SetActive(true);
		for (int i =0;i<4;i++){
			// Despite its name, the value is the run time in seconds. Update uses delay/speed as
			// the lerp progress, so the lowest value wins.
			speed[i] = Random.Range(3.8f,7.2f);
			UnitAnimations anim = horses[i].GetComponentInChildren<UnitAnimations>();
			anim.walkToAnim(start[i].transform.position-finish[i].transform.position);
		}
		
		AudioSource sound = GetComponent<AudioSource>();
		sound.clip = horsewalk;
		sound.loop = true;
		sound.Play();
		
		gameResources.Save();
	}
	
	public void onToggleChange() {
		int index = 0;
		// This finds the first checked toggle. With none checked, the index equals
		// betsButtons.Length and the horse picked last stays selected.
		foreach (UIToggle box in betsButtons){
			if (box.value) {
				break;
			}
			index++;
		}
		
		if (index < betsButtons.Length) {
			selectedHorse = index;
		}
		
		
		Debug.Log("Selected HORSE :"+selectedHorse);
		
		
		
		for (int i=0; i<signSprites.Length;i++) {
			signSprites[i].SetActive(false);
		}
		if (selectedHorse<signSprites.Length && selectedHorse>=0) {
			signSprites[selectedHorse].SetActive(true);
		}
		
		buttonStart.gameObject.GetComponent<UIButton>().enabled =true;
	}
	
}
