/*
 * Times the level and counts return uses, then builds and animates a results screen once the
 * end-of-level component reports completion. Update adds frame time until it sees the completion
 * flag, then freezes the gear manager and calls UpScoreFin once. UpScoreFin counts gears and
 * starts the ShowResults coroutine. Best scores persist in PlayerPrefs under "highscore" plus the
 * loaded level index minus two, and Amplitude events log return counts and final results.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class GameManagerLvl : MonoBehaviour {

	//Panel
	public GameObject ManagerTouch;
	public GameObject ManagerFinL;
	public SC_LevelMenuManager ButtonNextLvl;
	private bool TimeE=true;
	/// <summary>
	/// Stays true until the end of the level is detected; clearing it stops the timer and keeps the
	/// end branch in Update from running more than once.
	/// </summary>
	private bool Enter=true;

	//Engrenage
	public int NbPetitE;
	public int NbGrandE;
	public int NbDoublePetitE;
	public int NbDoubleGrandE;
	public int NbDoubleGP;
	public int NbDoublePG;



	//TextComponent HUD
	public Text TimeText;
	public Text ReturnText;
	public Text GearsUseText;
	public Text ScoreText;
	public Text BestScoreText;

	//Score and Time
	public float Score = 1000;
	 float TimeLvl;
	private float NbDeElem;
	public float DownScoreReturn = 10;
	private float NBreturn;
	public float TimeLoseScore = 5;
	public float Time1star=10;
	public float Time2star=20;
	public float Time3star=30;
	private float Bestscore;
	private float LastBestScore;
	private float ReturnUseNb;
	private float ScoreloseByReturn;
	private float ScoreBeforeReturn;
	public float ScoreLimiteTime = 20;

    //Camera
    public GameObject SwapCamera;

    private void Start() {
        PlayerPrefs.SetInt("LastLevel", Application.loadedLevel - 2);
    }

    private void Update() {

		if(Enter==true)
			TimeLvl+= Time.deltaTime;


		if(ManagerFinL.GetComponent<EngrenageFinGame>().GoScreenScore==true && Enter==true)
		{
			ManagerTouch.GetComponent<ManagerEngrenage>().Findeniveau=true;
			Enter=false;
			UpScoreFin();
		}
			
		
	}

    public void SwapCam() {

        SwapCamera.GetComponent<SC_RotateCamera>().Rotate();

    }
    

	/// <summary>
	/// Each call raises the running count and logs the new total at once, so analytics gets one
	/// event per use.
	/// </summary>
	public void ReturnUse()
	{
		ReturnUseNb+=1;
		ManagerLvlAmpli (ReturnUseNb);
	}

    public void ManagerLvlAmpli(float Engreturn)
    {
        var customProperties = new Dictionary<string, object>{
            { "Lvl", Application.loadedLevel - 2 },
            { "ReturnBack", Engreturn },
        };
        Amplitude.Instance.logEvent("NunberReturnLastEngrenageByLvl", customProperties);
    }

	void ScoreHighscore(float newHighscore){

		
		float oldHighscore = PlayerPrefs.GetFloat ("highscore"+(Application.loadedLevel-2), 0f);
		// Writes only a strictly higher score, so Bestscore can exceed LastBestScore only on a new
		// record.
		if (oldHighscore < newHighscore) {
			PlayerPrefs.SetFloat("highscore"+(Application.loadedLevel-2),newHighscore);
		}
	}

	void UpScoreFin()
	{

		// The result of EngrenageTotal replaces NbDeElem.
		NbDeElem = ManagerTouch.GetComponent<ManagerEngrenage> ().EngrenageTotal (NbDeElem);
		StartCoroutine(ShowResults());
		
	}


	IEnumerator ShowResults()
	{
		ScoreloseByReturn = ReturnUseNb*DownScoreReturn;

		

		GearsUseText.text =(NbDeElem-2).ToString("00");
		TimeText.text =0.ToString("00");
		ReturnText.text = 0.ToString("00");
		ScoreText.text = Score.ToString("00");
		BestScoreText.text = PlayerPrefs.GetFloat ("highscore"+(Application.loadedLevel-2), 0f).ToString("00");
		LastBestScore = PlayerPrefs.GetFloat ("highscore"+(Application.loadedLevel-2), 0f);
		// Faster finishes score more: with 1000, 40 seconds and a limit of 20 the score becomes
		// 500, and with 10 seconds it becomes 2000. Results under 500 are raised to 500.
		Score = Score/TimeLvl*ScoreLimiteTime;
		if (Score <= 500){
			Score = 500;
		}



		// Each tween step writes the truncated value back into the field, so TimeLvl and Score end
		// as whole numbers.
		DOVirtual.Float(0,TimeLvl, 2,(x) => {
			TimeLvl = (int)x;
			TimeText.text =TimeLvl.ToString("00")+"s";
		});

		DOVirtual.Float(0,Score, 2,(x) => {
			Score = (int)x;
			ScoreText.text = Score.ToString("00");
		});


		// The three-second wait lets the two-second tweens finish before Score is read again.
		yield return new WaitForSeconds(3F);

		if (ReturnUseNb > 0) {
			ScoreBeforeReturn = Score;
			// The penalty is uses times DownScoreReturn: 3 uses at 10 remove 30. The 500 floor was
			// applied before this step, so the final score can fall below it.
			Score = Score - ScoreloseByReturn;



			DOVirtual.Float (0, ReturnUseNb, 0.2f, (x) => {
				ReturnUseNb = (int)x;
				ReturnText.text = ReturnUseNb.ToString ("00");
			});

			DOVirtual.Float (ScoreBeforeReturn, Score, 1, (x) => {
				Score = (int)x;
				ScoreText.text = Score.ToString ("00");
			});

			yield return new WaitForSeconds (2F);
		}

		ScoreHighscore(Score);
		Bestscore =PlayerPrefs.GetFloat ("highscore"+(Application.loadedLevel-2), 0f);

		if(Bestscore>LastBestScore)
		{
			DOVirtual.Float(LastBestScore,Bestscore, 2,(x) => {
				Bestscore = (int)x;
				BestScoreText.text = Bestscore.ToString("00");
			}); 
		}

		var customProperties = new Dictionary<string, object>{
			{ "Lvl", Application.loadedLevel - 2 },
			{ "Score", Score },
			{ "BestScore", PlayerPrefs.GetFloat ("highscore"+(Application.loadedLevel-2)) },
			{ "Time", TimeLvl },
			{ "GearsUse", NbDeElem-2 },
			{ "NbReturn", ReturnUseNb },
		};
		Amplitude.Instance.logEvent("Resultat Level",customProperties) ;

		ButtonNextLvl.ShowButtons ();
	}

}
