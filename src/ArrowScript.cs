/*
 * Moves an object along an arc from startPos to endPos over speedFactor_ seconds, turning it to
 * face its travel direction, then destroys it. A static list and flag shared by every instance
 * track flight: Start adds itself and sets the flag, and OnDestroy removes itself and clears the
 * flag once the list is empty.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class ArrowScript : MonoBehaviour
{

    float m_elapsed = 0;
    
    public Vector3 startPos = new Vector3 (2,2,0);
    public Vector3 endPos = new Vector3 (0, 0, 0);
    
    public float speedFactor_ = 2;

	private float dt;
    
    
    Vector3 posDelta;
    Vector3 lastPos;

	private float sinScale = 1;

	public Vector2 range = new Vector2(23, 25);

	public static bool isArrowFired = false;
	public static List<ArrowScript> arrowsInAir = new List<ArrowScript>();

	void Start () {
        posDelta = endPos - startPos;
		// Divided by 10, so the default range gives an arc peak between 2.3 and 2.5 units.
		sinScale = UnityEngine.Random.Range(range.x, range.y) /10;      
		
		arrowsInAir.Add(this);
		isArrowFired = true;
    }
    
    void Update ()
	{
        m_elapsed += Time.deltaTime;
        // Flight progress from 0 to 1; with speedFactor_ 2, one second in gives 0.5, the
        // straight-line midpoint plus the full sinScale lift from the sine term.
        dt = m_elapsed / speedFactor_;

        if (dt <= 1)
		{
            transform.position = Vector3.Lerp (startPos, endPos, dt);
			transform.position += new Vector3(0,sinScale*Mathf.Sin(dt*(float)Math.PI),0);

            
            Vector3 direction = transform.position - lastPos;
            

            // Atan2(x, y) measures from +Y, so a rightward direction (1,0) gives 90 - 90 = 0 and
            // no rotation; the object's +X axis points along its travel.
            transform.localRotation = Quaternion.AngleAxis(-90 + Mathf.Atan2(direction.x, direction.y) * 180 / Mathf.PI, new Vector3(0, 0, -1));

			lastPos = transform.position;

        }
		else
		{
            Destroy(gameObject);
        }
    }

	void OnDestroy()
	{
		arrowsInAir.Remove(this);
		if (arrowsInAir.Count <= 0)
		{
			isArrowFired = false;

		}
	}

}
