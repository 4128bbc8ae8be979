/*
 * Checks the help screen, the review prompt, the generic popups, the fade and the spring sprite by
 * driving the engine clock and clicking buttons by name. Destroyed objects are checked with ==
 * null because Unity's overloaded equality reports a destroyed object as null, which Assert.Null
 * would not see.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ScreenTests
{
    [Fact]
    public void HelpShowsOkAfterTheLockAndRunsItsCallbackOnce()
    {
        Play.Start();
        int calls = 0;
        // Show loads the Help scene and sets key_first_play to 1.
        HelpScreen.Show(delegate { calls++; });
        Engine.Run(0.1f);
        Assert.Equal("Help", Engine.ActiveScene);
        Assert.Equal(1, PlayerPrefs.GetInt("key_first_play"));
        Assert.NotNull(GameObject.Find("Help"));
        // BtnOK stays hidden until a lock time has passed; after 5 more seconds it can be clicked.
        Assert.Null(GameObject.Find("BtnOK"));
        Engine.Run(5);
        Play.Click("BtnOK");
        // The second click must not run the callback again, so the count stays at 1.
        Play.Click("BtnOK");
        Assert.Equal(1, calls);

        GameObject first = GameObject.Find("Help");
        // A press and release anywhere replaces the Help object: the old one is destroyed and a
        // new one is found in its place.
        Input.SetMouseButton(true);
        Engine.Step(0.1f);
        Input.SetMouseButton(false);
        Engine.Step(0.1f);
        Assert.True(first == null);
        Assert.NotNull(GameObject.Find("Help"));
    }

    [Fact]
    public void ReviewPopupComesEveryThirdCallAndNeverAfterYes()
    {
        Play.Start();
        // Only the third call shows the prompt.
        GameManager.GetInstance().ShowReviewPopup();
        GameManager.GetInstance().ShowReviewPopup();
        GameManager.GetInstance().ShowReviewPopup();
        GameObject popup = GameObject.Find("DefaultPopup");
        Assert.Equal("レビューのお願い", popup.GetComponent<OTPopup>().title.text);
        Assert.Equal("今すぐ", popup.GetComponent<OTPopup>().btnYes.GetComponentInChildren<Text>().text);
        // Yes opens the store URL and destroys the popup.
        Play.Click("BtnYes");
        Engine.Step(0.1f);
        Assert.True(popup == null);
        Assert.Equal(new[] { "YOUR_STORE_URL" }, Application.openedURLs);
        // Once Yes has been chosen, even six more calls, which would cover two more third calls,
        // show nothing.
        for (int i = 0; i < 6; i++)
        {
            GameManager.GetInstance().ShowReviewPopup();
        }
        Assert.Null(GameObject.Find("DefaultPopup"));
    }

    [Fact]
    public void PopupsReportTheirButtonAndAnimatedOnesShowHideAndClose()
    {
        Play.Start();
        // A created popup stays inactive until Show is called.
        OTPopup info = OTPopup.CreateInfoPopup("Title", "Message");
        Assert.False(info.gameObject.activeSelf);
        info.Show();
        Assert.False(info.btnYes.activeSelf);
        // Seeding YES means the OK check can only pass if the callback really ran.
        PopupResult result = PopupResult.YES;
        info.SetCallBack(r => result = r);
        Play.Click("BtnOK");
        Assert.Equal(PopupResult.OK, result);

        // With an empty Yes label the Yes button gets no sprite, and the No button takes the same
        // sprite as OK.
        OTPopup yesNo = OTPopup.CreateYesNoPopup("T", "M", "", "No");
        yesNo.SetCallBack(r => result = r);
        Assert.Null(yesNo.btnYes.GetComponent<Image>().sprite);
        Assert.Same(yesNo.btnOK.GetComponent<Image>().sprite, yesNo.btnNo.GetComponent<Image>().sprite);
        yesNo.btnNo.GetComponent<Button>().onClick.Invoke();
        Assert.Equal(PopupResult.NO, result);

        AchievementPopup popup = OTBasePopup.CreatePopup<AchievementPopup>("AchievementPopup");
        Transform content = popup.transform.GetChild(0);
        // Show brings the content scale, the root scale and the background alpha to 1 within 0.7
        // s.
        popup.Show();
        Engine.Run(0.7f);
        Assert.Equal(1, content.localScale.x, 3);
        Assert.Equal(1, popup.transform.localScale.x, 3);
        Assert.Equal(1, popup.GetComponent<Image>().color.a, 3);
        // Hide fades the background alpha to 0 and deactivates the popup within 0.4 s.
        popup.Hide();
        Engine.Run(0.4f);
        Assert.False(popup.gameObject.activeSelf);
        Assert.Equal(0, popup.GetComponent<Image>().color.a, 3);
        popup.Show();
        // Close destroys the popup even right after Show.
        popup.Close();
        Engine.Run(0.5f);
        Assert.True(popup == null);
    }

    [Fact]
    public void FadeInBringsEachImageBackToItsOwnAlpha()
    {
        Play.Start();
        GameObject root = new GameObject("Root");
        Image half = new GameObject("Half").AddComponent<Image>();
        half.color = new Color(1, 1, 1, 0.5f);
        half.transform.SetParent(root.transform);
        OTFade.FadeIn(1, root);
        Engine.Step(0.5f);
        // At 0.5 s of a 1 s fade the alpha is 0.25, half of the image's own 0.5, so FadeIn scales
        // toward each image's alpha rather than toward 1.
        Assert.Equal(0.25f, half.color.a, 3);
        Engine.Run(1);
        Assert.Equal(0.5f, half.color.a, 3);
    }

    [Fact]
    public void SpringStretchesBetweenItsParts()
    {
        Play.Start();
        SpringObj spring = new GameObject("Spring").AddComponent<SpringObj>();
        spring.part1 = new GameObject("Part1").AddComponent<SpriteRenderer>();
        spring.part2 = new GameObject("Part2").AddComponent<SpriteRenderer>();
        spring.spring = new GameObject("Coil").AddComponent<SpriteRenderer>();
        spring.part1.transform.localPosition = new Vector3(0, 3, 0);
        spring.part2.transform.localPosition = new Vector3(2, 1, 0);
        spring.offset = new Vector3(0, 1, 0);
        Engine.Step(0.1f);
        Assert.Equal(1.2f, spring.spring.transform.localScale.y, 3);
        // The coil sits at the midpoint of the parts plus the offset: (0,3) and (2,1) give (1,2),
        // and adding (0,1) gives (1,3).
        Assert.Equal(new Vector3(1, 3, 0).ToString(), spring.spring.transform.localPosition.ToString());
    }
}
