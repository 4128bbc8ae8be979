/*
 * Stretches the spring sprite between part1 and part2 every frame, in the editor too. Its height
 * is their y gap times scaleFactor, so a gap of 3 gives 1.8, and it sits at their midpoint plus
 * offset.
 */
using UnityEngine;

[ExecuteInEditMode]
public class SpringObj : MonoBehaviour
{

    public SpriteRenderer part1;
    public SpriteRenderer part2;
    public SpriteRenderer spring;
    public float scaleFactor = 0.6f;
    public Vector3 offset = Vector3.zero;

    void Start()
    {

    }

    void Update()
    {
        spring.transform.localScale = new Vector3(1, (part1.transform.localPosition.y - part2.transform.localPosition.y) * scaleFactor, 1);
        spring.transform.localPosition = offset + (part1.transform.localPosition + part2.transform.localPosition) / 2;
    }
}
