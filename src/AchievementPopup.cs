/*
 * Builds the achievement list by cloning the template tile item1Go once per achievement. The
 * clones go into a grid of column tiles per row, stepping right and down by itemDistance from the
 * template's position. The template is hidden at the end, so only the clones show.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class AchievementPopup : OTBasePopup
{
    public AchievementObject item1Go;

    public int column = 2;

    private int row;

    public Vector2 itemDistance;

    private new void Awake()
    {
        base.Awake();
    }

    void Start()
    {
        
		if (item1Go == null) {
            return;
        }
        List<AchievementModel.AchievementItem> listAchi = AchievementModel.GetInstance().GetListAchievement();
        // Rows round up: 5 achievements in 2 columns give 3 rows, with one tile in the last. An
        // empty list gives 0 rows and only hides the template.
        row = Mathf.CeilToInt((float)listAchi.Count / column);
        int count = 0;
        Vector2 position = item1Go.transform.localPosition;
        for (int i = 0; i < row; i++)
        {
            for (int j = 0; j < column; j++)
            {
                AchievementObject obj = Instantiate(item1Go.gameObject).GetComponent<AchievementObject>();
                obj.transform.SetParent(item1Go.transform.parent, false);
                obj.transform.localPosition = position;
                obj.SetAchievementInfo(listAchi[count]);

                count++;
                // Leaves the row as soon as the last achievement is placed, so no clone reads past
                // the list.
                if (count >= listAchi.Count)
                {
                    break;
                }
                position.x += itemDistance.x;
            }
            // Each new row starts again at the template's x and moves down by itemDistance.y.
            position.x = item1Go.transform.localPosition.x;
            position.y -= itemDistance.y;
        }
        item1Go.gameObject.SetActive(false);
    }

    void Update()
    {

    }
}
