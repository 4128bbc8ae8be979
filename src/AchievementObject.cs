/*
 * Fills one achievement tile with an item's icon, title and description, choosing the icon sprite
 * by unlock state. Locked and just-unlocked items start with the plain icon, while
 * already-unlocked items get the unlock icon at once. A just-unlocked item plays a timed reveal
 * through the icon's Animator, and that reveal swaps in the unlock icon.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class AchievementObject : MonoBehaviour
{
    public Image mIcon;

    public Text mTitle;

    public Text mDescription;

    private AchievementModel.AchievementItem mInfo;

    private Animator mAnimator;

    // Use this for initialization
    void Start()
    {

    }

    public void SetAchievementInfo(AchievementModel.AchievementItem info)
    {
        mInfo = info;
        // Just-unlocked items show the plain icon first, so UnlockAnimation has something to
        // replace.
        if (!mInfo.isUnlock || mInfo.isJusUnlock)
        {
            mIcon.sprite = Resources.Load<Sprite>("Sprites/UI/Achievement_icon_" + mInfo.id);
        }
        else
        {
            mIcon.sprite = Resources.Load<Sprite>("Sprites/UI/Achievement_icon_unlock_" + mInfo.id);

        }
        mTitle.text = info.name;
        mDescription.text = info.description;

        mAnimator = mIcon.GetComponent<Animator>();
        if (mInfo.isJusUnlock)
        {
            StartCoroutine(UnlockAnimation());
            mInfo.isJusUnlock = false;
        }
    }

    private IEnumerator UnlockAnimation()
    {
        // The sequence is a 1 s wait, the exit clip, 0.5 s more, and then the sound, the unlock
        // sprite and the AnimationEnd flag together.
        yield return new WaitForSeconds(1);
        mAnimator.Play("OTAnim_UnlockItem_Exit");
        yield return new WaitForSeconds(0.5f);
        AudioManager.PlayEffect("win");
        mIcon.sprite = Resources.Load<Sprite>("Sprites/UI/Achievement_icon_unlock_" + mInfo.id);
        mAnimator.SetBool("AnimationEnd", true);
    }

    // Update is called once per frame
    void Update()
    {

    }
}
