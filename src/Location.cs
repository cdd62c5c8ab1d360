/*
 * Asks the device's location service for the player's position and hands it to the callback as
 * (longitude, latitude), with false when the service is off or finds nothing in time. The last
 * position found stays in point.
 */
using System.Collections;
using UnityEngine;

public class Location : MonoBehaviour
{
    public float maxWaitSeconds = 20;
    public Vector2 point;

    public void GetLocation(OnLocation onLocation)
    {
        StartCoroutine(Locate(onLocation));
    }

    IEnumerator Locate(OnLocation onLocation)
    {
        if (!Input.location.isEnabledByUser)
        {
            onLocation(Vector2.zero, false);
            yield break;
        }
        Input.location.Start();
        float wait = maxWaitSeconds;
        while (Input.location.status == LocationServiceStatus.Initializing && wait > 0)
        {
            yield return new WaitForSeconds(1);
            wait--;
        }
        bool isAcquired = Input.location.status == LocationServiceStatus.Running;
        if (isAcquired)
            point = new Vector2(Input.location.lastData.longitude, Input.location.lastData.latitude);
        Input.location.Stop();
        onLocation(isAcquired ? point : Vector2.zero, isAcquired);
    }
}
