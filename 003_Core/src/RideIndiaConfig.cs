/*
 * An empty component that Singleton access attaches to the Core object.
 */
using UnityEngine;
using Core;

public class RideIndiaConfig : Singleton<RideIndiaConfig> {


}
