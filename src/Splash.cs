/*
 * Starts a Google Analytics session on the object named "GAv4", fades the logo in over one second,
 * and after two seconds asks LoadingController to load "Main Scene".
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using DG.Tweening;
using UnityEngine.SceneManagement;
using Object = UnityEngine.Object;

public class Splash : MonoBehaviour
{

	public Image logo;
	public GoogleAnalyticsV4 googleAnalytics;


	void Start()
	{
		googleAnalytics = GameObject.Find("GAv4").GetComponent<GoogleAnalyticsV4>();
		googleAnalytics.StartSession();

		logo.DOFade(1, 1);
		Invoke("LoadScene", 2f);
	}

	private void LoadScene()
	{
		LoadingController.instance.LoadSceneAnimation("Main Scene");
	}



}
