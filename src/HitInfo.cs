/*
 * Floating hit marker. On Start it shifts by addPos, then over time seconds it fades alpha from 1
 * to 0 and rises by dist. Both animations use an ease-out sine curve, and the object destroys
 * itself when time elapses.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class HitInfo : MonoBehaviour{
    Transform _t;
    SpriteRenderer spriteRenderer;
    public Vector3 dist = Vector3.up;
    public Vector3 addPos = Vector3.zero;
    public float time = 1.0f;

    void Start() {
        _t = transform;
        spriteRenderer = GetComponent<SpriteRenderer>();
        _t.position += addPos;
        Vector3 stPos = _t.position;
        Vector3 enPos = stPos + dist;
        StartCoroutine(AlphaCor(spriteRenderer, 1.0f, 0.0f, time));
        StartCoroutine(MoveCor(_t, stPos, enPos, time));
        Invoke("Remove", time);
     
    }

    /// <summary>
    /// timeScale shortens the run when alpha has already moved toward end. Starting at alpha 1
    /// gives ((0−1)−0)/(0−1) = 1, so normal speed. Starting at 0.5 gives 0.5, so the timer runs
    /// twice as fast.
    /// </summary>
    IEnumerator AlphaCor(SpriteRenderer sr, float start, float end, float time) {
        Color curColor = spriteRenderer.color;
        float curVal = sr.color.a;
        float timeScale = ((end - start) - (curVal - start)) / (end - start);
        start = curVal;

        float factor = 0;
        float timer = 0.0f;
        while (timer < time) {
            timer += Time.deltaTime * (1.0f / timeScale);
            factor = timer / time;
            factor = Mathf.Clamp01(factor);
            curVal = Mathf.Lerp(start, end, sinFactor(factor));
            curColor.a = curVal;
            spriteRenderer.color = curColor;
            yield return null;
        }

    }

    IEnumerator MoveCor(Transform tr, Vector3 start, Vector3 end, float time) {
        Vector3 curPos = tr.position;
        // Same scaling as AlphaCor, by distance already covered. Start passes the current
        // position, so timeScale is 1.
        float timeScale = (((end - start).magnitude) - (curPos - start).magnitude) / (end - start).magnitude;
        start = curPos;

        float factor = 0;
        float timer = 0.0f;
        while (timer < time) {
            timer += Time.deltaTime * (1.0f / timeScale);
            factor = timer / time;
            factor = Mathf.Clamp01(factor);
            curPos = Vector3.Lerp(start, end, sinFactor(factor));
            tr.position = curPos;
            yield return null;
        }
    }

    void Remove() {
        Destroy(this.gameObject);
    }

    /// <summary>
    /// Ease-out curve: for example, f = 0.5 gives sin(π/4) ≈ 0.707, so most of the change happens
    /// early.
    /// </summary>
    float sinFactor(float f) {
        return Mathf.Sin(Mathf.PI * 0.5f * f);
    }
    float quadraticF(float f) {
        return f * f;
    }
}
