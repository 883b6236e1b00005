/*
 * Floating text popup taken from the MonoPull pool. Show places, colours and activates it. A
 * coroutine then raises it at speed, turns it each frame to face the player camera, fades it out
 * over the final fade_time seconds and returns it to the "Popup" pool.
 */
using System.Collections;
using UnityEngine;

public class InGamePopup : MonoBehaviour
{
    public TextMesh text;

    public float TTL;
    public float fade_time = 1f;
    public float speed;

    private Color color;
    private float special_ttl;

    public void Show(Vector3 point, Color col, string val, float ttl = 0) {
        transform.position = point;
        text.color = col;
        text.text = val;
        color = col;
        // A ttl of 0 means the default TTL is used.
        special_ttl = ttl == 0 ? TTL : ttl;
        // Activated first: a coroutine cannot start on an inactive object.
        gameObject.SetActive(true);
        StartCoroutine("cr_Flash");
        text.GetComponent<Renderer>().sortingOrder = 10;
    }

    IEnumerator cr_Flash() {
        float t = 0;
        var col = color;
        while (t < special_ttl) {
            transform.LookAt(PlayerController.Instance.camera.transform);
            transform.rotation = Quaternion.Euler(0, transform.eulerAngles.y + 180, 0);
            t += Time.deltaTime;
            transform.Translate(0, speed * Time.deltaTime, 0);
            // Example: with special_ttl 3 and fade_time 1, alpha stays 1 until t reaches 2 and is
            // 0.5 at t 2.5.
            col.a = t < (special_ttl - fade_time) ? 1f : (special_ttl - t) / fade_time;
            text.color = col;
            yield return null;
        }
        MonoPull.Instance.Return(gameObject, "Popup");
    }
}
