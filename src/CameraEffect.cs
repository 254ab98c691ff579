/*
 * Each frame cycles the main camera background through a gradient and tilts this object toward the
 * stage controller's move direction within a small clamp, easing it level again when there is no
 * movement. It also eases the field of view toward a target derived from the score.
 */
using UnityEngine;
using Random = UnityEngine.Random;

public class CameraEffect : MonoBehaviour
{
    public Gradient BackgroundGradient;
    private float colorEvaluate;

    public float diff = 7f;
    void Update()
    {
        // Steps 0.1 per second and wraps at 1, so one pass through the gradient takes ten seconds.
        colorEvaluate = Mathf.Repeat(colorEvaluate + Time.deltaTime * 0.1f, 1);
        
        Camera.main.backgroundColor = BackgroundGradient.Evaluate(colorEvaluate);
        if (UIManager.Instance.Stage.Controller.IsMove())
	        transform.localRotation = ClampAngle(Quaternion.Slerp(transform.localRotation, 
		        Quaternion.LookRotation(UIManager.Instance.Stage.Controller.Direction, Vector3.up), Time.deltaTime * .1f));
		else 
			transform.localRotation = Quaternion.Slerp(transform.localRotation, Quaternion.identity, Time.deltaTime * 2f);
		

        
        // A target of 80 or more leaves the field of view unchanged.
        if (CurFov >= 80) return;
        Camera.main.fieldOfView = Mathf.Lerp(Camera.main.fieldOfView, CurFov, Time.deltaTime * 2f); 
    }
    
    public Quaternion ClampAngle(Quaternion quaternion){
        var angleX = quaternion.eulerAngles.x;
        var angleY = quaternion.eulerAngles.y;

        // Euler angles arrive in 0..360; values above twice diff are shifted down by 360, then
        // clamped to ±diff, and roll is dropped. With diff 7, 355 becomes -5 and 10 becomes 7.
        if (angleX > diff + diff)
        {
	        angleX = angleX - 360f;
        }
        angleX = Mathf.Clamp(angleX, -diff, diff);

        if (angleY > diff + diff)
        {
	        angleY = angleY - 360f;
        }
        angleY = Mathf.Clamp(angleY, -diff, diff);

        return Quaternion.Euler (angleX, angleY, 0);
    }

    private float CurFov = 40;
    public void RenewalCameraFOV(int score)
    {
	    CurFov = Mathf.Clamp(score * GameManager.Instance.CameraFOVRatio, GameManager.Instance.MinimumCameraFOV, GameManager.Instance.MaximumCameraFOV);
    }
}
