/*
 * Declares one parameterless callback that implementers run when triggered.
 */
using UnityEngine;



	public interface IButtonAction{
		void OnEvent ();
	}
