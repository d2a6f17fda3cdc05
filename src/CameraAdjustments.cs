/*
 * Holds a single static flag and nothing else.
 */
using UnityEngine;

public class CameraAdjustments : MonoBehaviour
{
    public static bool moveCameraFromComboSelectionToMain;
}
