/*
 * Scripts a corner combo between this object and player2. Attack starts attack and impact
 * animations and begins sliding player2 toward the chosen corner. Update then steps comboState
 * from MoveToCorner to RunAfterEnemy to HitCombo while Ended is false. The last step places this
 * object relative to objB and schedules ResetValues to clear the triggers. Start captures the
 * poses Reset restores, and Update keeps Distance current and, when look is set, turns both to
 * face each other.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class distanceFind : MonoBehaviour
{
    public enum CornerCombo
    {
        None,
        MoveToCorner,
        RunAfterEnemy,
        HitCombo
    };
    public CornerCombo comboState = CornerCombo.None;
    public Transform player2;
    public Animator playerAnim;
    public Animator enemyAnim;
    public GameObject origin;
    public GameObject[] Corners;
    /// <summary>
    /// Index into Corners choosing the corner player2 is pushed to.
    /// </summary>
    public int moveToPosition = 0;

    public Transform cameraObject;
    Vector2 input;

    public bool look = false;
    public bool getup = false;

    [HideInInspector]
    public int comboNumber;
    public float Distance;
    Vector3 playerPosition;
    Vector3 enemyPosition;
    Vector3 playerRotation;
    Vector3 enemyRotation;

    bool moveEnemyToCorner;
    public float lerp = 0.1f;
    float startTime;
    float journeyLength;
    public float speed = 0.1f;
    public float distCovered;
    public float fracJourney;
    public bool Run;
    public bool Ended = true;

    Coroutine comboCoroutine;

    // Use this for initialization
    void Start()
    {

        playerPosition = this.transform.position;
        enemyPosition = player2.transform.position;

        playerRotation = this.transform.eulerAngles;
        enemyRotation = player2.transform.eulerAngles;
    }
    public GameObject objB;


    // Update is called once per frame
    void Update()
    {
        
        Distance = Vector3.Distance(transform.position, player2.position);
        if (look)
        {
            transform.LookAt(player2.transform.position);
            player2.transform.LookAt(transform.position);
        }
        if (!Ended)
        {
            if (comboState == CornerCombo.MoveToCorner)
            {
                // The fraction grows with time: elapsed × speed ÷ journeyLength. For example,
                // speed 0.1 over a 2-unit journey gives 0.05 after 1 s. Lerp starts from the
                // current position each frame, and the step ends within 0.1 of the corner.
                if (Vector3.Distance(player2.transform.position, Corners[moveToPosition].transform.position) > 0.1f)
                {

                    distCovered = (Time.time - startTime) * speed;
                    fracJourney = distCovered / journeyLength;

                    player2.transform.position = Vector3.Lerp(player2.transform.position, Corners[moveToPosition].transform.position, fracJourney);
                    // While sliding, the enemy faces origin.
                    player2.transform.LookAt(origin.transform.position);
                }
                else
                {
                    comboState = CornerCombo.RunAfterEnemy;
                }
            }
            else if (comboState == CornerCombo.RunAfterEnemy)
            {

                // These triggers are set every frame while in this step, and ResetValues clears
                // them. Within 1.1 units, the step switches to HitCombo.
                playerAnim.SetTrigger("Run");
                this.transform.LookAt(player2.transform.position);
                enemyAnim.SetTrigger("InCorner");
                if (Vector3.Distance(this.transform.position, player2.transform.position) <= 1.1f)
                {
                    comboState = CornerCombo.HitCombo;
                }
            }
            else if (comboState == CornerCombo.HitCombo)
            {
                // Runs once: it plays the combo animations, sets Ended to stop further steps,
                // repositions, and clears the triggers after 0.5 s.
                playerAnim.SetTrigger("AttackCombo");
                enemyAnim.SetTrigger("ImpactCombo");
                Run = false;
                Ended = true;
                MaintainDistance();
                Invoke("ResetValues", 0.5f);
                comboState = CornerCombo.None;
            }
        }
    }

    void ResetValues()
    {
        Ended = true;
        Run = false;
        distCovered = 0f;
        fracJourney = 0f;
        // Also clears "Impact_" and "Attack_", which MoveToCornerPosition set at the start.
        enemyAnim.ResetTrigger("Impact_");
        enemyAnim.ResetTrigger("ImpactCombo");
        enemyAnim.ResetTrigger("InCorner");
        playerAnim.ResetTrigger("AttackCombo");
        playerAnim.ResetTrigger("Run");
        playerAnim.ResetTrigger("Attack_");
    }
    public void Attack()
    {
        Ended = false;
        // The coroutine runs synchronously up to its first yield, so comboState, startTime and
        // journeyLength are set before the next Update reads them.
        comboCoroutine = StartCoroutine(MoveToCornerPosition());

    }

    void Impact()
    {
        enemyAnim.SetFloat("ImpactNum", comboNumber);
        enemyAnim.SetTrigger("Impact_");
    }

    public void Reset()
    {
        transform.position = playerPosition;
        transform.eulerAngles = playerRotation;
        player2.transform.position = enemyPosition;
        player2.transform.eulerAngles = enemyRotation;
    }
    IEnumerator MoveToCornerPosition()
    {
        comboState = CornerCombo.MoveToCorner;

        startTime = Time.time;
        journeyLength = Vector3.Distance(player2.transform.position, Corners[moveToPosition].transform.position);
        playerAnim.SetFloat("AttackNum", comboNumber);
        playerAnim.SetTrigger("Attack_");
        Impact();
        moveEnemyToCorner = true;
        yield return new WaitForSeconds(0.1f);
        // StartCoroutine has returned by this point, so comboCoroutine already refers to this
        // coroutine.
        StopCoroutine(comboCoroutine);
    }
    void Move()
    {
        // Turns the joystick axes into a camera-relative direction and faces it, setting Walk to 1
        // while there is input and 0 otherwise.
        input = new Vector2(CnControls.CnInputManager.GetAxis("Horizontal"), CnControls.CnInputManager.GetAxis("Vertical"));
        Vector3 moveDirection = new Vector3(input.x, 0, input.y);
        moveDirection = cameraObject.transform.TransformDirection(moveDirection);
        if (input != Vector2.zero)
        {
            transform.rotation = Quaternion.LookRotation(moveDirection);
            playerAnim.SetFloat("Walk", 1);
        }
        else
        {
            playerAnim.SetFloat("Walk", 0);
        }
    }
    public float distanceToMaintain;
    public Vector3 vect;
    public void MaintainDistance()
    {
        // Steps toward objB by Distance − distanceToMaintain, where Distance is the gap to player2
        // from the last Update. For example, 1.0 − 0.6 moves 0.4, after which it faces player2.
        vect = objB.transform.position - transform.position;
        vect = vect.normalized;
        vect *= Distance - distanceToMaintain;
        transform.position += vect;
        transform.LookAt(player2.position);
    }


}
