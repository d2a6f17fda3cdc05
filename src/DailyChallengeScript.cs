/*
 * Gates a daily challenge button on the time since the last play, stored in PlayerPrefs as
 * "PlayDate". dayCheck loads that date and the next date. Each LateUpdate enables the button once
 * a full day has passed and otherwise shows a countdown. Playing stores the current time as the
 * new play date, sets the daily-challenge mode with random opposing teams and opens the versus
 * menu. A static flag on SelectEnemyPlayerScript makes Awake reset the stored date before Start
 * loads it.
 */
using UnityEngine;
using UnityEngine.UI;

public class DailyChallengeScript : MonoBehaviour {

    public GameObject dailyChallengeButton;

    private bool challengeAccepted = false;
    private string stringDate;
    private string stringNextDate;
    private System.DateTime nextDate;
    private System.DateTime oldDate;
    private System.DateTime newDate;
    public UILabel remainingTime;

    void Awake()
    {
        if (SelectEnemyPlayerScript.resetDailyChallenge)
        {
            resetDailyChallenge();
            SelectEnemyPlayerScript.resetDailyChallenge = false;
        }

    }

	// Use this for initialization
	void Start () {
        dailyChallengeButton.GetComponent<BoxCollider>().enabled = false;
        dayCheck();
	}
	
	// Update is called once per frame
	void Update () {
        
    }

    public void dayCheck()
    {

        // A missing play date defaults to the year 2000, so the challenge is available.
        stringDate = PlayerPrefs.GetString("PlayDate", "01/01/2000 00:00:00");

        
        // When "NextDate" is unset, it falls back to one day after the play date.
        stringNextDate = PlayerPrefs.GetString("NextDate", System.DateTime.Parse(stringDate).AddDays(1).ToString());
        nextDate = System.DateTime.Parse(stringNextDate);

        
        oldDate = System.DateTime.Parse(stringDate);
    }

    public void LateUpdate()
    {
        newDate = System.DateTime.Now;
       
        System.TimeSpan diff = newDate.Subtract(oldDate);

        // Days counts whole days only, so 23 h 59 m since the play date still gives 0.
        if (diff.Days >= 1)
        {           
            dailyChallengeButton.GetComponent<BoxCollider>().enabled = true;

            dailyChallengeButton.GetComponent<UIButton>().defaultColor = Color.white;

            remainingTime.text = "new challenge available";
        }
        else
        {
            // Counts down to nextDate; the Hours field excludes whole days.
            System.TimeSpan t = nextDate.Subtract(System.DateTime.Now);
            dailyChallengeButton.GetComponent<BoxCollider>().enabled = false;
            dailyChallengeButton.GetComponent<UIButton>().defaultColor = Color.grey;

            // Two digits a field, so five minutes shows as "00:05:00".
            remainingTime.text = "Time Left: " + t.Hours.ToString("00") + ":" + t.Minutes.ToString("00") + ":" + t.Seconds.ToString("00");
           
        } 
    }

    public void playDailyChallengeButton()
    {
        challengeAccepted = true;
        if (challengeAccepted)
        {
            // newDate holds the time read in the latest LateUpdate.
            PlayerPrefs.SetString("PlayDate", System.Convert.ToString(newDate));
            remainingTime.text = "Challenge Accepted...";
        }

        GameConstants.mode = GameConstants.GameMode.DAILY_CHALLENGE;
        
        // The integer Range excludes its upper bound, giving teams 1 to 9.
        ControllerScript.team2 = UnityEngine.Random.Range(1, 10);
        ControllerScript.secTeam2 = UnityEngine.Random.Range(1, 10);

        Instantiate(PrefabsContainer.instance.VersusMenuPrefab);
        Destroy(this.transform.root.gameObject);
        
    }

    //Used to Reset the dailychallenge
    public void resetDailyChallenge()
    {
        // Setting the date far in the past makes the next check find the challenge available.
        PlayerPrefs.SetString("PlayDate", "01/01/2000 00:00:00");
        Debug.Log("challenge reset...");
    }

}
