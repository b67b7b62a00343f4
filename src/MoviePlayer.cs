/*
 * On start, plays the opening movie full screen, where input can cancel it, then after one second
 * switches to the title scene if the movie scene is still current.
 */
using UnityEngine;

public class MoviePlayer : MonoBehaviour {
   void Start () {
      StartCoroutine (PlayMovie ());
   }
 
  protected System.Collections.IEnumerator PlayMovie () {
    	Handheld.PlayFullScreenMovie ("op.mp4", Color.black, FullScreenMovieControlMode.CancelOnInput, FullScreenMovieScalingMode.AspectFit);
    
    yield return new WaitForSeconds (1f);
    //if the scene has not been changed, proceed to titleScreen
    if (SceneManager.Instance != null && SceneManager.Instance.CurrentScene is MovieScene) {
    	SceneManager.Instance.ReplaceCurrentScene<TitleScene> ();
    }
  }
}
