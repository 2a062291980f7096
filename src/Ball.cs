/*
 * Drives the player ball. It waits in Stop until input arrives while MainController allows play.
 * Then each physics step moves it forward at the level speed, steers it from keyboard or mouse
 * drag, spins it and applies the sine arc a pusher starts. Collisions and triggers send it into
 * tile drops, falls, pushes, diamond pickups, the portal finish or failure. Its own position and
 * rotation copies feed the Rigidbody, and flight changes are reported through onBeginFlying and
 * onEndFlying.
 */
using UnityEngine;
using System;

public class Ball : MonoBehaviour {

    /// <summary>
    /// This is set in Awake. Once OnFail destroys the ball, Unity's null check on it becomes true,
    /// which ActionObject and MainCamera test.
    /// </summary>
    public static Ball instance;

    enum Status{
        Stop,
        Moving
    }

    [HideInInspector]
    public bool isFlying;

    private Status status;
    private Rigidbody rb;

    [HideInInspector]
    public float originalY;
    [HideInInspector]
    public Vector3 transformPosition;
    [HideInInspector]
    public Quaternion transformRotation;

    public float speed;
    public bool goingtoPortal;

    /// <summary>
    /// The last pointer position in UI camera space. It is null when no drag is in progress, so the
    /// first step of a drag moves nothing.
    /// </summary>
    private Vector3? currentPos;

    /// <summary>
    /// Flight state set by a pusher hit: the take-off height, the take-off time and the angular
    /// rate of the arc.
    /// </summary>
    private float beginFlyPositionY;
    private float beginFlyTime;
    private float flySpeed;
    private Camera uiCamera;

    public Action onBeginFlying;
    public Action onEndFlying;

    void Awake () 
    {
        instance = this;
        originalY = transform.position.y;
    }

    void Start () 
    {
        speed = MainController.instance.myLevel.ballSpeed;
        rb = GetComponent<Rigidbody>();
        transformPosition = new Vector3(transform.position.x, transform.position.y, transform.position.z);
        transformRotation = new Quaternion(transform.rotation.x, transform.rotation.y, transform.rotation.z, transform.rotation.w);

        uiCamera = UICamera.instance.GetComponent<Camera>();
    }

    void Move(){
        MainCamera.instance.FollowBall();
        status = Status.Moving;
        Music.instance.Play(Music.Type.Main);
    }

    private void FixedUpdate(){
        if(status == Status.Stop){
            if(MainController.instance.CanPlay()){
                // Any mouse press outside the UI, or any nonzero arrow axis, starts the run.
                if((Input.GetMouseButton(0) && !CUtils.IsPointerOverUIObject()) || Input.GetAxisRaw("Horizontal") != 0 || Input.GetAxisRaw("Vertical") != 0){
                    Move();
                    MainController.instance.OnBallStartMoving();
                }
            }
        }else if(status == Status.Moving){
            Vector3 moveVector = Vector3.zero;

            // While heading into the portal, steering input is ignored and only forward motion
            // applies.
            if(goingtoPortal){
                
            }else if(Input.GetAxisRaw("Horizontal") != 0){
                // A raw axis of 1 or -1 moves the ball 11 units per second sideways, or 13.2 while
                // flying.
                moveVector += Input.GetAxisRaw("Horizontal") * Vector3.right * 
                                            Time.deltaTime * 11 * (isFlying ? 1.2f : 1);
            }else if(Input.GetMouseButton(0)){
                Vector3 newPos = uiCamera.ScreenToWorldPoint(Input.mousePosition);
                if(currentPos != null){
                    // The ball follows the drag: the x change since the last step, times deltaTime
                    // and 130, with the same 1.2 boost in flight.
                    moveVector += Vector3.right * (newPos.x - currentPos.Value.x) * 
                                                Time.deltaTime * 130 * (isFlying ? 1.2f : 1);
                }
                currentPos = newPos;
            }else{
                currentPos = null;
            }

            moveVector += Vector3.forward * Time.deltaTime * speed;
            transformPosition += moveVector;

            // Outside flight, height comes from physics, so gravity still acts on the ball.
            float y = transform.position.y;
            if (isFlying) {
                float sine = Mathf.Sin(flySpeed * (Time.time - beginFlyTime));
                // Flight ends once the sine reaches -0.8, 4 units under take-off height. For
                // example, at flySpeed 5.625 the arc peaks near 0.28 s and ends near 0.72 s.
                if (sine > -0.8f) {
                    y = beginFlyPositionY + 5 * sine;
                }else {
                    isFlying = false;
                    if (onEndFlying != null) {
                        onEndFlying.Invoke();
                    }
                }
            }
            transformPosition.Set(transformPosition.x, y, transformPosition.z);
            rb.MovePosition(transformPosition);

            // Spins the ball 500 degrees per second about x.
            Quaternion deltaRotation = Quaternion.Euler(Vector3.right * Time.deltaTime * 500);
            transformRotation = transformRotation * deltaRotation;
            rb.MoveRotation(transformRotation);

            if(transform.position.y < -20){
                OnFail();
            }
        }
    }

    void OnCollisionEnter(Collision coll) {

        // A contact more than 0.2 s after take-off lands the ball. Earlier contacts, such as the
        // pusher itself, do not.
        if (isFlying && Time.time - beginFlyTime > 0.2f) {
            isFlying = false;
            if (onEndFlying != null) {
                onEndFlying.Invoke();
            }
        }

        if (coll.gameObject.tag == "TileDrop"){
            coll.gameObject.transform.parent.GetComponent<DropTiles>().Drop();
        }else if (coll.gameObject.tag == "TileFall"){
            TileFall tileFall = coll.gameObject.GetComponent<TileFall>();

            if(tileFall == null){
                // The TileFall component may be on the hit object or on its parent.
                tileFall = coll.gameObject.transform.parent.GetComponent<TileFall>();
            }

            tileFall.Fall();
        }else if (coll.gameObject.tag == "EndTile" && !goingtoPortal){
            // The flag stops steering and lets this branch schedule the win sequence only once.
            goingtoPortal = true;
            
            Timer.Schedule(this, 1f, () => {
                MainCamera.instance.Stop();
                Music.instance.Stop();
            
                Sound.instance.Play(Sound.Others.Win, 1);
            });
        }

        // Special tiles
        if(coll.gameObject.tag == "Pusher"){
            // Pusher contacts within 0.2 s of take-off are ignored, so one push does not restart
            // the arc.
            if (isFlying && Time.time - beginFlyTime < 0.2f) {
                return;
            }

            Pusher pusher = coll.gameObject.GetComponent<Pusher>();
            // Disabling the collider makes each pusher launch the ball only once.
            pusher.GetComponent<Collider>().enabled = false;
            pusher.Push();
            isFlying = true;
            beginFlyPositionY = transform.position.y;
            beginFlyTime = Time.time;
            // The arc slows as the pusher lies farther ahead. Level with the ball it is 45 / 8 =
            // 5.625 rad/s; 8 units ahead it is 45 / 16, about 2.81, which gives a longer jump.
            flySpeed = 45f / (coll.gameObject.transform.position.z - transform.position.z + 8);

            if(onBeginFlying != null){
                onBeginFlying.Invoke();
            }
        } 
    }

     private void OnTriggerEnter(Collider collider){
        if (collider.gameObject.tag == "Diamond"){
            Instantiate(MonoUtils.instance.diamondEffect, collider.gameObject.transform.position, Quaternion.identity);
            Destroy(collider.gameObject);
            MainController.instance.numDiamond ++;
            Sound.instance.Play(Sound.Others.HitDiamond, 1);
        }

        if(collider.gameObject.tag == "Portal"){
            status = Status.Stop;

            gameObject.SetActive(false);
            MonoUtils.instance.ShakeCamera(0.5f, 0.05f);

            MainController.instance.OnComplete();
        }else if(collider.gameObject.layer == LayerMask.NameToLayer("Item")){
            Sound.instance.Play(Sound.Others.HitItems, 1);
            MonoUtils.instance.ShakeCamera(0.5f, 0.05f);
            // A shield absorbs the hit and stays on one more second, so items hit inside that
            // second are absorbed too.
            if(MainController.instance.usingShield){
                Timer.Schedule(this, 1f, () => {
                    MainController.instance.usingShield = false;
                    UpdateShield(false);
                });
            }else{
                Instantiate(MonoUtils.instance.itemEffect, transform.position - Vector3.up * 0.6f, Quaternion.identity);
                OnFail();
            }
        }else if (collider.gameObject.tag == "Narrow") {
            // Disabling the trigger makes each narrow piece move its platform only once.
            collider.enabled = false;

            // The Platform sits two levels up. Auto platforms are skipped here.
            Platform parent = collider.gameObject.transform.parent.parent.GetComponent<Platform>();
            if (!parent.isAuto) {
                parent.Move();
            }
        }
    }

    void OnFail(){
        // Destroy takes effect at the end of the frame, so the lines below can still read
        // transform.position.
        Destroy(gameObject);
        Music.instance.Stop();
        MainCamera.instance.Stop();
        // The coroutine runs on MainController because coroutines on the destroyed ball would stop
        // with it.
        MainController.instance.StartCoroutine(MainController.instance.PlayFailSound());
        MainController.instance.currentProgress = transform.position.z;
        MainController.instance.OnFail();
    }

    public void UpdateShield(bool enabled){
        if(enabled){
            GetComponent<Renderer>().material = MonoUtils.instance.ballShield;
        }else{
            GetComponent<Renderer>().material = MonoUtils.instance.ballNormal;
        }
    }
}
