// Stand-in for the spline-following asset's SplineController: only the fields that the game sets and
// reads. It follows no spline; the train moves by its rigidbody alone.
using UnityEngine;

public class SplineController : MonoBehaviour
{
	public bool goInReverse;
	public float gravityForce;
	public int predictionStep;
	public int predictionLength;
}
