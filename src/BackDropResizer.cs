/*
 * Widens the object at start by how far the screen aspect exceeds 320:480; a 3:4 screen gives an x
 * scale of 1 + (0.75 - 0.667) ≈ 1.083.
 */
using UnityEngine;

public class BackDropResizer : MonoBehaviour
{
    float m_baseWidth = 320.0f;
    float m_baseHeight = 480.0f;

    void Start()
    {
        float originalAspectRatio = m_baseWidth / m_baseHeight;
        float currentAspectRatio = (float)Screen.width / (float)Screen.height;

        float widthScaleFactor = (currentAspectRatio - originalAspectRatio);

        transform.localScale = new Vector3(1.0f + widthScaleFactor, 1.0f, 1.0f);
    }
}
