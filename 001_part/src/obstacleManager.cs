using System;
using UnityEngine;

// The "ObstaclesManager" object that the riding scripts look up.
[Serializable]
#pragma warning disable
public class obstacleManager : MonoBehaviour
{
}
