/*
 * Runs one level. Awake loads the current MyLevel, instantiates its prefab and starts a
 * half-second pass that shows or hides level sections around the camera. Ball calls OnFail or
 * OnComplete, which slide in a result screen, blur the camera, compute the progress percentage and
 * save it if it beats the stored best. The rest manages shields: spending one, a timed bonus after
 * the last one is spent, rewarded videos and awards for installed promoted games, keeping the
 * counter, buttons and shop screen in step. CanPlay holds the ball still while the shop is open.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class MainController : BaseController {

    public static MainController instance;

    public enum Status {
        Playing,
        Complete
    }

    public const float moveTime = 0.4f;
    private const int DURATION = 600;
    private const string ACTION = "shield_bonus";

    public GameObject failScreen;
    public GameObject completeScreen;
    public GameObject shopScreen;

    public Text progressText;
    public Text failDiamondText;
    public Text winDiamondText;
    public Text playerPercentText;

    public Text shieldText;
    public GameObject homeButton;

    public GameObject removeAd;
    public GameObject shieldNormal;
    public GameObject shieldAdd;

    public GameObject installGameButton;

    public Animator overlayAnim;

    [HideInInspector]
    public int numDiamond;
    [HideInInspector]
    public float currentProgress;
    private int level;
    private int percent;
    [HideInInspector]
    public MyLevel myLevel;
    public Status status;
    [HideInInspector]
    public bool usingShield;
    public Transform mainCamera;

    private Transform levelTransform;
    /// <summary>
    /// These are the level sections in child order. IUpdate treats them as ordered by z.
    /// </summary>
    private System.Collections.Generic.List<Transform> templates = new System.Collections.Generic.List<Transform>();

    private string chosenPackageName;

    protected override void Awake ()
    {
        base.Awake ();
        instance = this;
        myLevel = Utils.GetLevel(Utils.GetCurrentLevelIndex());
        level = myLevel.id;
        levelTransform = Instantiate(myLevel.levelPrefab).transform;

        // childCount - 1 leaves the prefab's last child out of the section list, so it is never
        // hidden.
        for (int i = 0; i < levelTransform.childCount - 1; i++) {
            Transform item = levelTransform.GetChild(i);
            templates.Add(item);
        }

        // The section pass runs every 0.5 s rather than every frame.
        InvokeRepeating("IUpdate", 0, 0.5f);
     }

    protected override void Start ()
    {
        base.Start();
        Utils.IncreaseNumAttempts(level);

        LoadSkybox();

        if(CUtils.IsAdsRemoved()){
            removeAd.SetActive(false);
        }

        UpdateShieldUI();
        // Re-arms a pending shield bonus countdown when the scene loads again.
        ScheduleBonus();

        UnityAds.instance.onCompleteRewaredAd += OnCompleteRewardedAd;

        GoogleAnalyticsV3.instance.LogEvent("Level", "Start Level", level.ToString(), 0);
    }

    // Optimize performance
    private void IUpdate(){
        for (int i = 0; i < templates.Count; i++) {
            float minZ = mainCamera.position.z - 20;
            float maxZ = mainCamera.position.z + 60;

            // A section is hidden when the next section starts more than 20 units behind the
            // camera, or when it starts more than 60 units ahead. With the camera at z 100, a
            // section at 60 followed by one at 75 is hidden, and one at 150 stays shown. The last
            // section is tested only against the far bound.
            if ((i + 1 < templates.Count && templates[i + 1].position.z < minZ) || templates[i].position.z > maxZ){
                templates[i].transform.gameObject.SetActive(false);
            }else{
                templates[i].transform.gameObject.SetActive(true);
            }    
        }
    }

    void LoadSkybox()
    {
        RenderSettings.skybox = CUtils.GetRandom(MonoUtils.instance.skyboxes);
    }

    public void OnFail()
    {
        failScreen.SetActive(true);
        iTween.MoveTo(failScreen, iTween.Hash("x", 0, "isLocal", true, "time", moveTime));
        overlayAnim.SetTrigger("on");

        homeButton.SetActive(true);
        // Progress is the distance reached over the level length, capped at 99 so a failure never
        // shows 100. For example, 250 of 500 gives 50.
        percent = (int)((currentProgress / myLevel.levelLength) * 100);
        percent = Mathf.Min(percent, 99);
        progressText.text = percent + "%";
        failDiamondText.text = numDiamond + "/" + myLevel.totalDiamond;

        SavePrefs();

        MainCamera.instance.GetComponent<UnityStandardAssets.ImageEffects.BlurOptimized>().enabled = true;

        // Complete is set on failure as well as on success.
        status = Status.Complete;

        JobWorker.instance.ShowInterstitialAd();

        // The player-percentage line is filled in only when the check reports code 0.
        CUtils.CheckConnection(this, OnCheckConnectionComplete);

        GoogleAnalyticsV3.instance.LogEvent("Level", "Progress " + level, percent.ToString(), percent);
    }

    public void OnComplete()
    {
        completeScreen.SetActive(true);
        iTween.MoveTo(completeScreen, iTween.Hash("x", 0, "isLocal", true, "time", moveTime));
        overlayAnim.SetTrigger("on");

        winDiamondText.text = numDiamond + "/" + myLevel.totalDiamond;

        // A finished level always stores 100.
        percent = 100;
        SavePrefs();

        MainCamera.instance.GetComponent<UnityStandardAssets.ImageEffects.BlurOptimized>().enabled = true;

        status = Status.Complete;

        GoogleAnalyticsV3.instance.LogEvent("Level", "Complete Level", level.ToString(), Utils.GetNumAttempts(level));
    }

    private void OnCheckConnectionComplete(int code){
        if(code == 0){
            playerPercentText.gameObject.SetActive(true);
            float minPercent = myLevel.minPercent;
            float maxPercent = myLevel.maxPercent;
            // The shown figure is a random value within the level's range, unless a recent figure
            // is stored.
            float percentComplete = Random.Range(minPercent, maxPercent);

            //calculate time offset
            double lastTime = CPlayerPrefs.GetDouble("percent_complete_level_time_" + level, -1);
            if (lastTime != -1) {
                double distanceTime = CUtils.GetCurrentTime() - lastTime;
                int randomNumber = CUtils.GetRandom(new int[] { -1, 1, 0 });
                // delta grows with the time since the last shown figure, in CUtils.GetCurrentTime
                // units, divided by a random 10 to 30 and scaled by 0.17. For example, 100 elapsed
                // over a divisor of 20 gives 0.85.
                float delta = (float)(distanceTime / Random.Range(10f, 30f) * 0.17f);

                // Below 1.6, the stored figure is reused, shifted by -delta, 0 or +delta and
                // clamped to the range, so repeat views drift slowly. Longer gaps take the fresh
                // random value.
                if (delta < 1.6f) {
                    percentComplete = CPlayerPrefs.GetFloat("percent_complete_level_" + level, percentComplete);
                    percentComplete += randomNumber * delta;
                    percentComplete = Mathf.Clamp(percentComplete, minPercent, maxPercent);
                }

            }

            // Stores the figure and the time it was shown, for the next call.
            CPlayerPrefs.SetFloat("percent_complete_level_" + level, percentComplete);
            CPlayerPrefs.SetDouble("percent_complete_level_time_" + level, CUtils.GetCurrentTime());

            // The text depends on whether this level is already at 100 and on the level id. Other
            // levels get no message.
            string message = Utils.GetProgress(level) == 100 ? 
                "of players completed this level. You are one of them" : level == 1 ? "of players completed this level. Keep fighting, you can do it" :
                    level == 4 ? "of players completed this level. Keep fighting, you can do it" :
                    level == 2 ? "of players completed this level. Keep fighting and be one of them" :
                    level == 3 ? "of players completed this level. Keep fighting and be one of them" : string.Empty;

            playerPercentText.text = string.Format("{0:0.0}", percentComplete) + "% " + message;
        }
    }

    private void SavePrefs()
    {
        int levelDatabaseProgress = Utils.GetProgress(level);

        // Progress and diamonds are written together, and only when this run beats the stored
        // percent. An equal or worse run keeps the old diamond count.
        if (percent > levelDatabaseProgress)
        {
            Utils.SetProgress(level, percent);
            Utils.SetNumDiamond(level, numDiamond);
        }
    }

    public IEnumerator PlayFailSound()
    {
        yield return new WaitForSeconds(0.5f);

        Sound.instance.Play(Sound.Others.Fail, 1f);
    }

    public void OnAdRemoved(){
        removeAd.SetActive(false);

        GoogleAnalyticsV3.instance.LogEvent("Uncategorized", "Remove ad", "Remove ad successful", 0);
    }

    public void OnShieldBought(){
        UpdateShieldUI();

        GoogleAnalyticsV3.instance.LogEvent("Uncategorized", "Shield", "Buy shield successful", 0);
    }

    public void OnClickRemoveAd(){
        GoogleAnalyticsV3.instance.LogEvent("Uncategorized", "Remove ad", "Click remove ad", 0);
    }
    
    public void OnClickShield(){
        int balance = CurrencyController.GetBalance();

        // A shield turns on only with a positive balance and no shield already active.
        if(balance > 0 && !usingShield){
            // Spending the last shield starts the bonus countdown: it records the spend time,
            // clears the received flag and schedules the payout.
            if(balance == 1){
                CUtils.SetActionTime(ACTION);
                Utils.SetBonusReceive(false);
                ScheduleBonus();
            }

            usingShield = true;

            // The debit follows the check above, so a balance of 1 becomes 0 here.
            CurrencyController.DebitBalance(1);
            UpdateShieldUI();
            Ball.instance.UpdateShield(true);

            GoogleAnalyticsV3.instance.LogEvent("Uncategorized", "Shield", "Use shield", 0);
        }
    }

    public void OnClickAddShield(){
        // When a rewarded video is ready, it is shown. Otherwise the shop opens, and if the shop
        // is already open the method returns so the slide and overlay are not repeated.
        if(UnityAds.instance.IsRewardedVideoReady()){
            UnityAds.instance.ShowRewardedVideo();
        }else{
            if(shopScreen.activeSelf){
                return;
            }

            shopScreen.SetActive(true);
            UpdateShopScreen();
        }
                
        // The slide-in and overlay trigger run on both paths.
        iTween.MoveTo(shopScreen, iTween.Hash("x", 0, "isLocal", true, "time", moveTime));
        overlayAnim.SetTrigger("on");

        GoogleAnalyticsV3.instance.LogEvent("Uncategorized", "Shield", "Click add shield", 0);
    }

    public void OnBallStartMoving()
    {
        // The shield buttons hide half a second after the ball starts.
        Timer.Schedule(this, 0.5f, () => {
            shieldNormal.SetActive(false);
            shieldAdd.SetActive(false);
        });
    }

    private void UpdateShieldUI(){
        int shieldNumber = CurrencyController.GetBalance();

        if(shieldNumber >= 0){
            shieldText.text = shieldNumber.ToString();
        }

        shieldNormal.SetActive(shieldNumber > 0);
        // The add button replaces the counter when the balance is zero or less.
        shieldAdd.SetActive(shieldNumber <= 0);
      
        if(!shieldAdd.activeSelf){
            // Longer numbers get smaller fonts: under 100 uses 20, under 1000 uses 18, and
            // anything larger uses 16.
            if(shieldNumber < 100){
                shieldText.fontSize = 20;
            }else if(shieldNumber < 1000){
                shieldText.fontSize = 18;
            }else{
                shieldText.fontSize = 16;
            }
        }
    }

    private void UpdateShopScreen(){
        // Clears the previous pick so no old package is opened when no game qualifies.
        chosenPackageName = null;
        string promoteGsString = CPlayerPrefs.GetString("promoteGs");
        if(string.IsNullOrEmpty(promoteGsString)){
            installGameButton.SetActive(false);
            return;
        }

        PromoteGs promoteGs = Newtonsoft.Json.JsonConvert.DeserializeObject<PromoteGs>(promoteGsString);
        System.Collections.Generic.List<GameInfo> promoteGss = promoteGs.promoteGs;

        // Picks the first promoted game that is not installed. The install button shows only when
        // one is found.
        foreach (GameInfo gameInfo in promoteGss) {
            if(!CUtils.IsAppInstalled(gameInfo.packageName)){
                chosenPackageName = gameInfo.packageName;
                break;
            }
        }

        if(chosenPackageName == null){
            installGameButton.SetActive(false);
            return;
        }
        installGameButton.SetActive(true);
    }

    public override void OnApplicationPause(bool pause){
        base.OnApplicationPause(pause);

        string promoteGsString = CPlayerPrefs.GetString("promoteGs");
        if (string.IsNullOrEmpty(promoteGsString)){
            return;
        }

        PromoteGs promoteGs = Newtonsoft.Json.JsonConvert.DeserializeObject<PromoteGs>(promoteGsString);
        System.Collections.Generic.List<GameInfo> promoteGss = promoteGs.promoteGs;
        // On each pause or resume, every promoted game that is installed and not reported by
        // Utils.IsReceivedAward earns 20 shields, then Utils.ReceiveAward is called for it.
        foreach (GameInfo gameInfo in promoteGss) {
            if(CUtils.IsAppInstalled(gameInfo.packageName) && !Utils.IsReceivedAward(gameInfo.packageName)){
                CurrencyController.CreditBalance(20);
                Utils.ReceiveAward(gameInfo.packageName);

                Toast.instance.ShowMessage("You have just received 20 shields", 1.5f);

                GoogleAnalyticsV3.instance.LogEvent("Uncategorized", "Received award", gameInfo.packageName, 0);
            }
        }
    }

    /// <summary>
    /// OnClockComplete runs DURATION seconds after the last shield was spent, once for that countdown,
    /// also when the scene has been loaded again since.
    /// </summary>
    private void ScheduleBonus(){
        double spentTime = CUtils.GetActionTime(ACTION);
        // A negative spend time, or a bonus already received, leaves no countdown to arm.
        if(spentTime < 0 || Utils.IsBonusReceived()){
            return;
        }

        // The delay is what remains of 600 seconds since the spend, floored at zero. A spend 200
        // seconds ago waits 400; one 700 seconds ago fires at once.
        Timer.Schedule(this, (float)System.Math.Max(0, DURATION - (CUtils.GetCurrentTime() - spentTime)), () => {
            // A later spend starts a new countdown, and this one no longer pays.
            if(CUtils.GetActionTime(ACTION) == spentTime){
                OnClockComplete();
            }
        });
    }

    void OnClockComplete(){
        // Pays 5 shields and sets the received flag, so ScheduleBonus does not arm again until the
        // last shield is spent again.
        CurrencyController.CreditBalance(5);
        Utils.SetBonusReceive(true);
        UpdateShieldUI();

        GoogleAnalyticsV3.instance.LogEvent("Uncategorized", "Shield", "Received bonus shield", 0);
    }

    void OnCompleteRewardedAd(){
        UpdateShieldUI();

        GoogleAnalyticsV3.instance.LogEvent("Uncategorized", "Shield", "Received shields - rewarded video", 0);
    }

    public void OnClickInstallGame(){
        // The name is copied before it is cleared, so the log below still has it.
        string packageName = chosenPackageName;
        CUtils.OpenStore(chosenPackageName);
        OnClickBack();
        chosenPackageName = null;

        GoogleAnalyticsV3.instance.LogEvent("Uncategorized", "Click install game", packageName, 0);
    }

    public void OnClickBack(){
        overlayAnim.SetTrigger("off");

        RectTransform rectTransform = shopScreen.GetComponent<RectTransform>();
        rectTransform.sizeDelta = new Vector2(700, rectTransform.sizeDelta.y);
        shopScreen.SetActive(false);
    }

    public bool CanPlay(){
        // Ball checks this before starting, so the run cannot begin while the shop is open.
        return !shopScreen.activeSelf;
    }
}
