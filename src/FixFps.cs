/*
 * Sets global runtime settings once on awake: a 60 fps target with vsync off so that the target
 * takes effect, no antialiasing, shadow settings changed only at quality levels 0 and 5, and a
 * screen that never sleeps.
 */
using UnityEngine;

public class FixFps : MonoBehaviour
{
    BoxCollider2D boxCollider;
    // Use this for initialization

    void Awake()
    {
        Application.targetFrameRate = 60;
        QualitySettings.vSyncCount = 0;
        QualitySettings.antiAliasing = 0;
        if (QualitySettings.GetQualityLevel() == 0)
        {
            QualitySettings.shadowCascades = 0;
            QualitySettings.shadowDistance = 15;
        }
        else if (QualitySettings.GetQualityLevel() == 5)
        {
            QualitySettings.shadowCascades = 2;
            QualitySettings.shadowDistance = 70;
        }
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
    }
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
}
