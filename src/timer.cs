/*
 * Shows the race time on screen with one line per checkpoint split. Start records the start time
 * and opens the first split. Update overwrites the open split with the time since the start and
 * rebuilds the label text. passedCheckpoint opens the next split, and finish stops the rebuilding
 * and appends the final time.
 */
using System;
using Boo.Lang;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class timer : MonoBehaviour
{
	private object startTime;

	/// <summary>
	/// Index of the split that is still running and updated on each frame.
	/// </summary>
	private int splitCount;

	/// <summary>
	/// Each entry holds the time since start, not the time since the previous checkpoint.
	/// </summary>
	private UnityScript.Lang.Array splits;

	private string updatestring;

	private bool finished;

	public timer()
	{
		splitCount = 0;
		splits = new UnityScript.Lang.Array();
		updatestring = string.Empty;
		finished = false;
	}

	public void Start()
	{
		startTime = global::UnityEngine.Time.time;
		// Opens split 0, so that Update can write splits[0] on the first frame.
		splits.Push(global::Boo.Lang.Runtime.RuntimeServices.InvokeBinaryOperator("op_Subtraction", global::UnityEngine.Time.time, startTime));
	}

	public void Update()
	{
		if (!finished)
		{
			updatestring = string.Empty;
			splits[splitCount] = global::Boo.Lang.Runtime.RuntimeServices.InvokeBinaryOperator("op_Subtraction", global::UnityEngine.Time.time, startTime);
			for (int i = 0; i <= splitCount; i = checked(i + 1))
			{
				// Truncates to milliseconds: 12.3456 times 1000 gives 12345.6, floored to 12345,
				// then divided by 1000 gives 12.345.
				float rounded = global::UnityEngine.Mathf.Floor(global::Boo.Lang.Runtime.RuntimeServices.UnboxSingle(global::Boo.Lang.Runtime.RuntimeServices.InvokeBinaryOperator("op_Multiply", splits[i], 1000))) / 1000;
				string text = string.Format("{0:f3}", rounded);
				updatestring = global::Boo.Lang.Runtime.RuntimeServices.op_Addition(global::Boo.Lang.Runtime.RuntimeServices.op_Addition(global::Boo.Lang.Runtime.RuntimeServices.op_Addition(updatestring, "Time Elapsed: "), text), " \n");
			}
		}
	}

	public void OnGUI()
	{
		GUI.Label(new Rect(10, 10, 300, 200), updatestring);
	}

	public void passedCheckpoint()
	{
		// The push happens before the increment, so splits[splitCount] exists before the next
		// Update writes to it.
		splits.Push(global::Boo.Lang.Runtime.RuntimeServices.InvokeBinaryOperator("op_Subtraction", global::UnityEngine.Time.time, startTime));
		splitCount = checked(splitCount + 1);
	}

	public void finish()
	{
		// Freezes the label, so the splits keep their last shown values and the finish line is not
		// overwritten.
		finished = true;
		var elapsed = global::Boo.Lang.Runtime.RuntimeServices.InvokeBinaryOperator("op_Subtraction", global::UnityEngine.Time.time, startTime);
		float rounded = global::UnityEngine.Mathf.Floor(global::Boo.Lang.Runtime.RuntimeServices.UnboxSingle(global::Boo.Lang.Runtime.RuntimeServices.InvokeBinaryOperator("op_Multiply", elapsed, 1000))) / 1000;
		string text = string.Format("{0:f3}", rounded);
		updatestring = global::Boo.Lang.Runtime.RuntimeServices.op_Addition(global::Boo.Lang.Runtime.RuntimeServices.op_Addition(updatestring, "Finish Time: "), text);
	}
}
