/*
 * Turns the object from touch drags after an opening pan. Start saves the scene's limits and swaps
 * in wide temporary ones. FixedUpdate eases the horizontal target toward a start angle, then
 * restores the saved limits and hands control to touch. rotationXtemp and rotationYtemp are
 * targets that rotationX and rotationY chase each step. Nothing moves while the GUI Mode is
 * nonzero.
 */
using UnityEngine;

[AddComponentMenu("Camera-Control/Mouse Look")]
public class MouseLook : MonoBehaviour {
	public enum RotationAxes{MouseXAndY = 0, MouseX = 1, MouseY = 2}
	public RotationAxes axes = RotationAxes.MouseXAndY;
	public float sensitivityX = 15F;
	public float sensitivityY = 15F;
	
	public float minimumX = -360F;
	public float maximumX = 360F;

	public float minimumY = -60F;
	public float maximumY = 60F;
	
	public float noiseX = 0.1f;
	public float noiseY = 0.1f;

	private float rotationY = 0F;
	private float rotationX = 0F;
	
	public float rotationXtemp = 0;
	public float rotationYtemp = 0;
	
	private float noisedeltaX = 0;
	private float noisedeltaY = 0;
	
	bool is_flag_ignore_limit;
	float start_x_rot_value;
	float x_max_limit;
	float x_min_limit;
	float y_min_limit;
	float y_max_limit; 
	InGameGUI gui_script;
	
	
	void Awake() {
		is_flag_ignore_limit = false;
		start_x_rot_value = 35f;
	}
	

	void Start()
	{
		if (GameObject.FindGameObjectWithTag("env")!=null) {
			// rot_x_limits packs the minimum in y, the maximum in x and the start angle in z.
			array_start_pos p = GameObject.FindGameObjectWithTag("env").GetComponent<array_start_pos>();
			minimumX = p.rot_x_limits.y;
			maximumX = p.rot_x_limits.x;
			start_x_rot_value = p.rot_x_limits.z;
		}
		x_min_limit = minimumX;
		x_max_limit = maximumX;
		y_min_limit = minimumY;
		y_max_limit = maximumY;
		
		// These wide limits last only for the opening pan. The saved values return once the start
		// angle is reached.
		minimumX= -360f;
		maximumX= 360f;
		minimumY= -10f;
		maximumY= 30f;
		// FixedUpdate reads gui_script on every step, so an object tagged "ingamegui" that carries
		// InGameGUI is needed here.
		gui_script = GameObject.FindGameObjectWithTag("ingamegui").GetComponent<InGameGUI>();
		
    }

    void FixedUpdate ()
    {
		if (gui_script.Mode != 0) {
			return;
		}
		if (!is_flag_ignore_limit) {
			// Moves 300 degrees per second. MoveTowards lands exactly on the target, which lets
			// the equality test below fire.
			rotationXtemp = Mathf.MoveTowards(rotationXtemp, start_x_rot_value, 300f*Time.deltaTime);
			// At timeScale 1 this closes a third of the gap each step: from 0 toward 30 it gives
			// 10, then about 16.7.
			rotationX += (rotationXtemp - rotationX)/3f*Time.timeScale;
			rotationY += (rotationYtemp - rotationY)/3f*Time.timeScale;
			rotationY = Mathf.Clamp (rotationY, minimumY, maximumY);
			rotationX = Mathf.Clamp (rotationX, minimumX, maximumX);
			transform.rotation = Quaternion.Lerp(transform.rotation, Quaternion.Euler(new Vector3(rotationY, rotationX, 0)), 20f * Time.deltaTime);
			if (rotationXtemp == start_x_rot_value) {
				is_flag_ignore_limit = true;
				minimumX = x_min_limit;
				maximumX = x_max_limit;
				minimumY = y_min_limit;
				maximumY = y_max_limit;
			}
		}
		else {
			if (Application.platform == RuntimePlatform.Android)
			{
				if (Input.touchCount > 0 && Input.touches[0].phase == TouchPhase.Moved && axes == RotationAxes.MouseXAndY)
				{
					if (Gun.Zooming)
					{
						
					sensitivityX = 0.2f;
					sensitivityY = 0.2f;
					}
					else
					{
						sensitivityX = 0.4f;
						sensitivityY = 0.4f;
					}
				    // Eases the noise 1/100 of the way toward a random goal. Integer Random.Range
				    // gives -10 to 9, so with noiseX 0.1 the goal is at most about 0.2 in size.
				    noisedeltaX += ((Mathf.Cos(Time.time)*Random.Range(-10,10)/5f*noiseX) - noisedeltaX)/100f*Time.timeScale;
				    noisedeltaY += ((Mathf.Sin(Time.time)*Random.Range(-10,10)/5f*noiseY) - noisedeltaY)/100f*Time.timeScale;
					rotationXtemp += Input.GetTouch(0).deltaPosition.x * sensitivityX+noisedeltaX;
					rotationYtemp += Input.GetTouch(0).deltaPosition.y * sensitivityY+noisedeltaY;
				
					rotationX += (rotationXtemp - rotationX)/3f*Time.timeScale;
					rotationY += (rotationYtemp - rotationY)/3f*Time.timeScale;
					rotationY = Mathf.Clamp (rotationY, minimumY, maximumY);
					rotationX = Mathf.Clamp (rotationX, minimumX, maximumX);
			   	 	transform.rotation = Quaternion.Lerp(transform.rotation, Quaternion.Euler(new Vector3(-rotationY, rotationX, 0)), 9f * Time.deltaTime);
				}
			}
			
			// Clamps the targets to the saved limits, so drags past an edge do not build up.
			if (rotationXtemp < x_min_limit)
			{
				rotationXtemp = x_min_limit;
			} else if (rotationXtemp > x_max_limit) {
				rotationXtemp = x_max_limit;	
			}
			
			if (rotationYtemp > y_max_limit)
			{
				rotationYtemp = y_max_limit;
			} else if (rotationYtemp < y_min_limit) {
				rotationYtemp = y_min_limit;
			}
			
		}
    }
	
}
