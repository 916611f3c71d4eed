/*
 * Aims and throws balls toward the mouse cursor and draws a dotted preview of the flight. While
 * canControll is set and no ball is in the air, each frame rotates the shooter toward the cursor
 * and lays out the pooled dots along the predicted path. Releasing the mouse button launches the
 * hidden ball with an impulse, and MonkeyBusiness clears isBallThrown to permit the next throw.
 */
using System.Collections.Generic;
using UnityEngine;

public class TrajectorySimulator : MonoBehaviour
{
    public float         power = 25.0f;
    public int      numOfTrajectoryGridPoints = 30;

    public MonkeyBusiness mainScript;

    public GameObject    TrajectoryGridPointPrefeb;
    public GameObject    BallPrefb;

    public Transform     nosePosition;

    GameObject           ball;

    public bool          isBallThrown;

    public List<GameObject>  trajectoryGridPoints;
    public bool         canControll = false;
    private Rigidbody2D ballRigidBody2D;
    void Start()
    {
        // The dots are created once and reused; they stay hidden until the first preview.
        trajectoryGridPoints = new List<GameObject>();
        isBallThrown = false;
        for (int i = 0; i < numOfTrajectoryGridPoints; i++)
        {
            GameObject dot = (GameObject)Instantiate(TrajectoryGridPointPrefeb); 
            dot.GetComponent<SpriteRenderer>().enabled=false;
            trajectoryGridPoints.Insert(i, dot);
        }

        if (!ball)
        {
            createBall();
        }


    }
    void Update()
    {

        if (!canControll)
        {
            return;
        }

        if (ball != null && isBallThrown)
        {
            // A thrown ball that falls below the screen or comes to rest (its body sleeps; one just
            // thrown is awake before physics moves it) is replaced, which allows another throw.
            if (ball.transform.position.y < -10 || ballRigidBody2D.IsSleeping())
            {
                Destroy(ball);
                createBall();
                isBallThrown = false;
            }
        }

        //shoot
        if (isBallThrown)
        {
            return;
        }

        // Releasing the button launches the ball toward the cursor.
        if (Input.GetMouseButtonUp(0) && !isBallThrown)
        {
            throwBall();
        }
        if (!ball)
        {
            createBall();
        }
        Vector2 vel = GetForceFrom(transform.position, Camera.main.ScreenToWorldPoint(Input.mousePosition));
        float dir = Mathf.Atan2(vel.y, vel.x) * Mathf.Rad2Deg;
        //shooter rotation.
        transform.eulerAngles = new Vector3(0, 0, dir);
        // With an impulse, the velocity gained is the impulse divided by mass, so the preview uses
        // the same vector the throw applies.
        setTrajectoryGridPoints(nosePosition.position, vel / ballRigidBody2D.mass);
    }
    void createBall()
    {
        ball = Instantiate(BallPrefb, nosePosition.position, Quaternion.identity);
        ballRigidBody2D = ball.GetComponent<Rigidbody2D>();
        ball.transform.parent = nosePosition;
        ball.transform.localPosition = Vector3.zero;
        // The ball stays parented to the nose and inactive, so it runs no physics until throwBall
        // activates it.
        ball.SetActive(false);
    }
    void throwBall()
    {
        mainScript.sManager.Play(mainScript.clickFXClip);
        ball.SetActive(true);
        ballRigidBody2D.AddForce(GetForceFrom(transform.position, Camera.main.ScreenToWorldPoint(Input.mousePosition)), ForceMode2D.Impulse);
        isBallThrown = true;
    }

    Vector2 GetForceFrom(Vector3 fromPos, Vector3 toPos)
    {
        // The force grows with the distance from the shooter to the cursor; for example, a cursor
        // 1 to the right and 2 up with power 25 gives (25, 50).
        return  (new Vector2(toPos.x, toPos.y) - new Vector2(fromPos.x, fromPos.y)) * power;
        
    }

    void setTrajectoryGridPoints(Vector3 pStartPosition, Vector3 pVelocity)
    {
        // Samples projectile motion every 0.05 s from 0.05 to 1.5 s for 30 dots: x = v·t·cos θ and
        // y = v·t·sin θ − g·t²/2, where g is the length of Physics2D.gravity.
        float velocity = Mathf.Sqrt((pVelocity.x * pVelocity.x) + (pVelocity.y * pVelocity.y));
        float angle = Mathf.Rad2Deg * (Mathf.Atan2(pVelocity.y , pVelocity.x));
        float fTime = 0;

        fTime += 0.05f;
        for (int i = 0; i < numOfTrajectoryGridPoints; i++)
        {
            float dx = velocity * fTime * Mathf.Cos(angle * Mathf.Deg2Rad);
            float dy = velocity * fTime * Mathf.Sin(angle * Mathf.Deg2Rad) - (Physics2D.gravity.magnitude * fTime * fTime / 2.0f);
            Vector3 pos = new Vector3(pStartPosition.x + dx, pStartPosition.y + dy, 2);
            trajectoryGridPoints[i].transform.position = pos;
            trajectoryGridPoints[i].GetComponent<SpriteRenderer>().enabled = true;
            // Each dot turns to the direction of motion at its time, with the vertical speed
            // reduced by g·t.
            trajectoryGridPoints[i].transform.eulerAngles = new Vector3(0, 0, Mathf.Atan2(pVelocity.y - (Physics2D.gravity.magnitude) * fTime, pVelocity.x) * Mathf.Rad2Deg);
            fTime += 0.05f;
        }
    }






}
