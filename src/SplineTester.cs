using UnityEngine;

/// <summary>
/// The rigidbody accessed in Awake comes from this required component.
/// </summary>
[RequireComponent(typeof(Rigidbody))]
public class SplineTester : SplineController {

    public float initSpeed;
    public float accelScale;

    public Transform accelDirection;

    void Awake(){
        // give the box an initial burst of speed
        rigidbody.velocity = transform.forward * initSpeed;
    }

    void OnDrawGizmos(){
        if (accelDirection && predictionStep > 0){// only with a direction target and prediction turned on
            // various parameters to track physics iteration
            Vector3 pos = transform.position; // position of the op
            Vector3 accel = gravityForce * Vector3.up + accelScale * accelDirection.forward;
            Vector3 vel = transform.forward * initSpeed;
            Vector3 newPos;
            // Each drawn segment covers predictionStep physics ticks at once, so a step of 5 over
            // length 100 draws 20 segments; larger steps give a coarser curve.
            for (int i = 0; i < predictionLength; i += predictionStep){
                // Velocity is updated before position, matching semi-implicit Euler integration.
                vel += accel * Time.fixedDeltaTime * predictionStep;
                newPos = pos + vel * Time.fixedDeltaTime * predictionStep;
                Gizmos.DrawLine(pos, newPos);

                pos = newPos;
            }
        }
    }
}
