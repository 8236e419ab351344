/*
 * Makes this object follow puppetMaster: it copies the position exactly and eases toward the
 * rotation each frame.
 */
using UnityEngine;
using System;

[Serializable]
public class PuppetControl : MonoBehaviour
{

		public Transform puppetMaster;

		public void Update ()
		{
				this.transform.rotation = Quaternion.Slerp (this.transform.rotation, this.puppetMaster.rotation, Time.deltaTime * 3f);
				this.transform.position = this.puppetMaster.position;
 
		}
}
