/*
 * Serializable data pairing a multi-line string with a UI Text.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System;
using DG.Tweening;

namespace WelbeVel.UI
{
	[Serializable]
	public class PageExpressionInfo
	{
		[TextArea]
		public string PageExpression;
		public UnityEngine.UI.Text PageText;
	}
}
