// Stand-ins for the asset packages the scripts use: SWS (spline mover), EVP (vehicle input),
// controlHub (cycle input), BikeControl (bike physics, not rebuilt: it only keeps its input) and the
// ads demo script (no ad network: an interstitial is printed and counted).
using UnityEngine;

namespace SWS
{
    public class splineMove : MonoBehaviour
    {
    }
}

namespace EVP
{
    public class VehicleStandardInput : MonoBehaviour
    {
    }
}

public class controlHub : MonoBehaviour
{
}

public class BikeControl : MonoBehaviour
{
    public float accelFwd;
    public float accelBack;
    public float steerAmount;
    public bool brake;
}

public class GoogleMobileAdsDemoScript : MonoBehaviour
{
    public int interstitialsShown;

    public void ShowInterstitial()
    {
        interstitialsShown++;
        print("interstitial shown");
    }
}
