/*
 * While enabled, turns on the map camera, turns fog off and makes the water's y scale positive. On
 * disable, it restores the saved y scale, hides the camera and turns fog back on.
 */
using UnityEngine;

public class MapBox : MonoBehaviour
{
    public Transform water;
    public GameObject map_camera;
    float water_sign = 1f;
    private void OnEnable()
    {
        water_sign = water.localScale.y;
        water.localScale = new Vector3(water.localScale.x, Mathf.Abs(water.localScale.y), water.localScale.z);
        map_camera.SetActive(true);
        RenderSettings.fog = false;
    }
    private void OnDisable()
    {
        water.localScale = new Vector3(water.localScale.x, water_sign, water.localScale.z);
        map_camera.SetActive(false);
        RenderSettings.fog = true;
    }
}
