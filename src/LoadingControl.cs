/*
 * Persistent loading screen whose progress bar is either a frame-counted timer or tied to an
 * asynchronous scene load. One instance survives scene changes as onlyone, and the static show,
 * hide, setProgress and loadAndMonScene methods act on it. Scene loads are held at Unity's 0.9
 * activation point until the bar fills, then activated, and loadState decides which root objects
 * of the previous scene are destroyed or restored. Callers can attach conditions events checked
 * every frame and a Cancel callback that OnCancel runs.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class LoadingControl : MonoBehaviour
{

		public static LoadingControl onlyone = null;
		/// <summary>
		/// While true, the next load is additive and activates as soon as it is ready; the first
		/// activation clears it, so later loads replace the scene and wait for the bar.
		/// </summary>
		public static bool enableImediate = true;

		public delegate bool LoadingConditions ();

		public delegate bool LoadingConditions1 ();

		public event LoadingConditions conditions;

		public event LoadingConditions1 conditions1;

		public UISlider progressBar;

		public UISprite bar;

		public GameObject cancelBtn;

		public GameObject cancelLabel;
		
		public UITexture mask;

		public Callback Cancel;

		public GameObject mainPos;

		/// <summary>
		/// Pending load operations by scene name; a repeat request for a scene still loading reuses
		/// its operation.
		/// </summary>
		public static Dictionary<string,AsyncOperation> scenes =  new Dictionary<string,AsyncOperation>();

		public UIPanel logoSign;

		public UILabel tip;
	
		public  AsyncOperation sceneAsync;

		public string monSceneName;

		public bool updateCount {
				get { return _updateCount;}
				set { _updateCount = value;}
		}

		public bool _updateCount = false;

		public LoadingState loadState = LoadingState.none;

		public enum LoadingState
		{
				none = 0,
				exitRoom = 1,
				enterRoom = 2,
				failedInRoom = 3
		}

		/// <summary>
		/// Loads the screen.
		/// </summary>
		/// <returns>The screen.</returns>
		IEnumerator LoadScene ()
		{
				// Call the CPU heavy function that creates a new scene and world
				if(scenes.ContainsKey (monSceneName)){
						Debuger.oLLog("scenes.ContainsKey");
						sceneAsync = scenes[monSceneName];
				}else{
						if(!enableImediate ){
							sceneAsync = Application.LoadLevelAsync(monSceneName);
						}else{
							sceneAsync = Application.LoadLevelAdditiveAsync(monSceneName);
						}
						scenes.Add(monSceneName,sceneAsync);
						// With activation off, Unity holds the load at progress 0.9 until Update
						// turns activation back on.
						sceneAsync.allowSceneActivation = false;
				}
			

				yield return sceneAsync;
		
		}

		private int flashStep = 0;

		void Load ()
		{
				updateCount = true;
				StartCoroutine (LoadScene ());
		
		}

		private int progressCount = 0;

		private int progressStep = 2;


		public void ShowLogo ()
		{
		}

		void RandomTip ()
		{
				string[] tips = Localization.Localize ("login_tips").Split ('|');
				tip.text = tips [UnityEngine.Random.Range (0, tips.Length)];
		
		}

		void Awake ()
		{



				// A second instance destroys itself, so only the first survives scene loads.
				if (onlyone != null) {
						GameObject.Destroy (this.gameObject);
						return;
				}
			
				onlyone = this;
				DontDestroyOnLoad (this);
				
				// Starts hidden; show activates it.
				onlyone.gameObject.SetActive (false);
		
		
				progressBar.sliderValue = 0;
				// The bar pulses between half and full alpha over 1.5 seconds.
				TweenAlpha tween = TweenAlpha.Begin (bar.gameObject, 1.5f, 1f);
		
				tween.method = UITweener.Method.EaseOut;
				tween.from = 0.5f;
				tween.to = 1f;
				tween.style = UITweener.Style.PingPong;
				
		
				cancelBtn.SetActive (false);
				cancelLabel.SetActive (false);
		}


		void OnDestroy ()
		{
		}
		

		void Start ()
		{


		}
		// Update is called once per frame
		void Update ()
		{
		
				if (updateCount) {
			
						// Advances 2 percent per frame, so the counted value reaches 1 after 50
						// frames.
						progressCount += progressStep;
						float sliderValue = progressCount / 100f;
			
						if (sceneAsync != null) {
					
								// The result of conditions is ignored; only conditions1 can report
								// failure.
								if (conditions != null)
										conditions ();
				
				
								bool allConditionSucc= true;
				
								if (conditions1 != null)
								{
									allConditionSucc = conditions1();
									Debuger.oLLog("------>"+allConditionSucc);
								}
				
				
								// Before activation the current anchor is renamed oldAnchor, its
								// audio listener turned off, its root unregistered and
								// FPanelHelper's references cleared, so the incoming scene sets up
								// its own UI.
								if (sceneAsync.progress == 0.9f) {
				
										if (enableImediate || sliderValue >= 1) 
										{
											enableImediate = false;
											scenes.Remove(monSceneName);
											
											if (FPanelHelper.mAnchor && FPanelHelper.mAnchor.parent
											    && FPanelHelper.mAnchor.parent.gameObject.GetComponent<AudioListener>() != null)
												FPanelHelper.mAnchor.parent.gameObject.GetComponent<AudioListener>().enabled = false;
											
											if (FPanelHelper.mAnchor) FPanelHelper.mAnchor.name = "oldAnchor";
											UIRoot.list.Remove(FPanelHelper.mRoot);
											FPanelHelper.mAnchor = null;
											FPanelHelper.mRoot = null;
											sceneAsync.allowSceneActivation = true;
											
											
											cancelVisible(false);
										}
								}
				
								if (sceneAsync.progress >= 0.9f && sliderValue >= 1) {
						
										sceneAsync.allowSceneActivation = true;
											
						
										Debuger.oLLog ("------loadstate=" + loadState);
						
										// Entering a room removes the Login object; leaving one
										// reloads hall data, removes the Game object and restores
										// the login camera's audio and Anchor name; other states
										// only hide the loader.
										if (loadState == LoadingState.enterRoom || loadState == LoadingState.exitRoom) {
												if (loadState == LoadingState.enterRoom) {
										
														if (GameObject.FindGameObjectWithTag ("Login")) {
																GameObject login = GameObject.FindGameObjectWithTag ("Login");
																GameObject.Destroy (login);
														}
										
												} else {
														Debuger.oLLog ("in other scene-----------");
														LoginSceneManager.EnterHallXMl ();
														
														if (GameObject.FindGameObjectWithTag ("Game")) {
																GameObject game = GameObject.FindGameObjectWithTag ("Game");
																GameObject.Destroy (game);
																if (GameObject.FindGameObjectWithTag ("Login")) {
																		Transform login = GameObject.FindGameObjectWithTag ("Login").transform;
																		if (login.FindChild ("Camera")) {
																				login.FindChild ("Camera").GetComponent<AudioListener> ().enabled = true;
																				if (login.FindChild ("Camera/oldAnchor")) {
																						login.FindChild ("Camera/oldAnchor").name = "Anchor";
																				}
																				
																		}
																}
														}
												}
										
										} else {
												onlyone.gameObject.SetActive (false);
										}
				
										progressBar.sliderValue = 0;
				
										progressCount = 0;
										
										loadState = LoadingState.none;
				
										// If conditions1 failed while in a game, the player goes
										// back to the hall and the server connection is flagged
										// closed.
										if(!allConditionSucc  && Global.isInGame()){
											Global.goToHall();
											Global.serverNetClose = true;
										}
		

								}
								// Past half loaded, the bar cannot outrun real progress scaled to
								// the 0.9 ceiling: slider 0.8 with progress 0.6 shows min(0.8,
								// 0.667) = 0.667.
								if (sceneAsync.progress > 0.5f) {
					
										setProgress (Mathf.Min (sliderValue, sceneAsync.progress / 0.9f));
					
								} else {
										setProgress (sliderValue);
								}
						
						} else if (sliderValue >= 1) {
				
								// Without a scene load the loader acts as a timer that hides
								// itself once the count reaches 100.
								onlyone.gameObject.SetActive (false);
								progressBar.sliderValue = 0;
				
						} else {
								setProgress (sliderValue);
						}
			
				}
		}

		public void OnCancel (GameObject btn)
		{
				// The cancel callback runs before the loader hides and resets.
				if (Cancel != null)
						Cancel ();	
		
				onlyone.gameObject.SetActive (false);
				progressBar.sliderValue = 0;
		}

		public static void show (bool autoUpdate = false)
		{
		
		
				if (onlyone != null) {
						onlyone.gameObject.SetActive (true);
				} else
				{

						// The new instance's Awake assigns onlyone, which the last line of show
						// relies on.
						GameObject loading = UnityEngine.Object.Instantiate (Resources.Load ("Login/UGUIloading")) as GameObject;
						loading.transform.localScale = Vector3.one;
						loading.transform.localPosition = new Vector3 (0, 0, -200);
						loading.SetActive (true);
				}
		
				// True starts the frame-counted bar; false leaves progress to setProgress or Load.
				onlyone.updateCount = autoUpdate;
		}
		
		public static void loadAndMonScene (string scene)
		{

                FPanelHelper.mAnchor = null;
				FPanelHelper.mRoot = null;

				show (false);
                
				onlyone.monSceneName = scene;
		
				// Load turns frame counting on and starts LoadScene, overriding show's false.
				onlyone.Load ();
		}
		
		public static void show (Callback cancelCallback)
		{
				show (false);
				// The callback stays set until replaced and runs when OnCancel fires.
				onlyone.Cancel = cancelCallback;
		}
		
		public static void setProgress (float v)
		{
		
				if (onlyone != null)
						onlyone.progressBar.sliderValue = v;
		}

		public static void cancelVisible (bool status)
		{
		
				if (onlyone != null) {
				}
		}
		
		public static void setAlpha (float alpha)
		{
		}
		
		public static float getProgress ()
		{
				if (onlyone != null)
					return onlyone.progressBar.sliderValue;
				else
					return 0;
		}

		public static void hide ()
		{
				if (onlyone != null) {
						onlyone.gameObject.SetActive (false);
						onlyone.progressBar.sliderValue = 0; //进度条归0
				}
		}
}
