/*
 * Player-controlled spoon. While the mouse button or touch is held, it drags the spoon's
 * TargetJoint2D target after the pointer, with a lag set by mSpeed and a vertical range taken from
 * the parent LevelObj. Touching a ball pushes the ball back and starts a timer, and long enough
 * contact wins the round through GamePlayScreen.GameOver(true). Touching a RockObj makes the rock
 * disappear. Speed depends on mId, and scale on mSize.
 */
using UnityEngine;
using System.Collections;

public class Spoon : MonoBehaviour
{
    #region VARIABLE

    private Vector3 mPosTouchBegin;
    private Vector3 mPosBegin;
    private LevelObj mLevel;
    private float mTimeCollisionWithBall;
    private GamePlayScreen mGamePlay;
    private Vector3 mPosCurrent;
    private Vector3 mPosTarget;
    public Camera mCam;
    public float mBallFactorMove = 10.0f;
    public int mSize;
    public int mId;
    public float mSpeed;
    private TargetJoint2D targetJoint;
    private Animator mAnimation;
    public bool mIsCloseMount;

    #endregion

    void Start()
    {
        if (mCam == null)
        {
            mCam = Camera.main;
        }
        mAnimation = GetComponent<Animator>();
        mLevel = transform.parent.GetComponent<LevelObj>();
        mGamePlay = GameObject.Find("MainObject").GetComponent<GamePlayScreen>();
        // -1 means no ball contact; values of 0 and up count contact time.
        mTimeCollisionWithBall = -1;
        targetJoint = GetComponent<TargetJoint2D>();
        targetJoint.target = transform.position;
        GetComponent<Rigidbody2D>().gravityScale = 3;
        mIsCloseMount = false;
        // Each spoon id sets the follow speed, and id 3 also starts the repeating mouth-closing
        // coroutine.
        switch (mId)
        {
            case 0:
                mSpeed = 20.0f;
                break;
            case 1:
                mSpeed = 4.0f;
                break;
            case 2:
                mSpeed = 4.0f;
                break;
            case 3:
                mSpeed = 6.0f;
                StartCoroutine(CloseMouth());
                break;
            case 4:
                mSpeed = 2.0f;
                break;
        }
        if (mId != 0)
        {
            // Size scales every spoon except id 0: mSize 2 gives 0.75 + 0.4 = 1.15.
            float scale = 0.75f + mSize * 0.2f;
            transform.localScale = new Vector3(scale, scale, scale);
        }
    }

    void Update()
    {
        // Move by touch
        if (Input.GetMouseButtonDown(0))
        {
            mPosTouchBegin = mCam.ScreenToWorldPoint(Input.mousePosition);
            mPosBegin = transform.position;
            mPosTarget = mPosBegin;
        }
        if (Input.GetMouseButton(0))
        {
            // Moving by the offset from the touch start keeps the spoon from jumping to the
            // pointer.
            mPosCurrent = mPosBegin + (mCam.ScreenToWorldPoint(Input.mousePosition) - mPosTouchBegin);
            // Mathf.Clamp uses mLineLimit2 as the lower bound and mLineLimit1 as the upper bound.
            mPosCurrent.y = Mathf.Clamp(mPosCurrent.y, mLevel.mLineLimit2, mLevel.mLineLimit1);
            // Each frame closes a fraction deltaTime times mSpeed of the remaining gap, so speed 4
            // at 0.02 s closes 8%.
            mPosTarget = mPosTarget + (mPosCurrent - mPosTarget) * Time.deltaTime * mSpeed;
            targetJoint.target = mPosTarget;
        }

        // Check gameover
        if (mTimeCollisionWithBall >= 0)
        {
            // A closed mouth doubles the rate, so the 1.2 threshold is reached after 0.6 s of
            // contact. Later calls to GameOver are ignored there.
            mTimeCollisionWithBall += Time.deltaTime * (mIsCloseMount ? 2 : 1);
            if (mTimeCollisionWithBall > 1.2f)
            {
                mGamePlay.GameOver(true);
            }
        }
    }

    void OnCollisionEnter2D(Collision2D col)
    {
        if (col.gameObject.tag == "Ball")
        {
            // Touch with ball
            mTimeCollisionWithBall = 0.0f;
            // Pushes the ball along the collision's negated relative velocity, scaled by
            // mBallFactorMove.
            col.collider.GetComponent<Rigidbody2D>().AddForce(-col.relativeVelocity * mBallFactorMove);
        }
        else
        {
            // Touch with other component
            RockObj mRock = col.gameObject.GetComponent<RockObj>();
            if (mRock != null)
            {
                mRock.Disappear();
            }
        }
    }

    void OnCollisionStay2D(Collision2D col)
    {
        if (mGamePlay.mIsGameOver)
            return;
    }

    void OnCollisionExit2D(Collision2D col)
    {
        if (col.gameObject.tag == "Ball")
        {
            // Leaving contact resets the timer to the no-contact state.
            mTimeCollisionWithBall = -1;
        }
    }

    void FixedUpdate()
    {
    }

    /// <summary>
    /// Fires the trigger every 3 s. The flag turns on 3 s after the first trigger and stays on
    /// until ResetAnimation clears it.
    /// </summary>
    public IEnumerator CloseMouth()
    {
        while (true)
        {
            mAnimation.SetTrigger("CloseMouth");
            yield return new WaitForSeconds(3.0f);
            mIsCloseMount = true;
        }
    }

    public void ResetAnimation()
    {
        mIsCloseMount = false;
    }
}
