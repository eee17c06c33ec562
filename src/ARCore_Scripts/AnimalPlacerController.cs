using System.Collections;
using System.Collections.Generic;
using GoogleARCore;
using GoogleARCore.Examples.Common;
#if UNITY_EDITOR
// Set up touch input propagation while using Instant Preview in the editor.
using Input = GoogleARCore.InstantPreviewInput;
#endif
using System;
using System.Linq;

using UnityEngine;

namespace GoogleARCore.Examples.HelloAR
{
    public class AnimalPlacerController : MonoBehaviour
    {
        public Camera FirstPersonCamera;
        public GameObject DetectedPlanePrefab;

        public GameObject alligator;
        public GameObject bear;
        public GameObject cow;
        public GameObject dog;
        public GameObject elephant;
        public GameObject fox;
        public GameObject giraffe;
        public GameObject horse;
        public GameObject impala;
        public GameObject jaguar;
        public GameObject kangaroo;
        public GameObject lion;
        public GameObject monkey;
        public GameObject nightingale;
        public GameObject owl;
        public GameObject penguin;
        public GameObject quail;
        public GameObject rabbit;
        public GameObject seal;
        public GameObject tiger;
        public GameObject urchin;
        public GameObject vulture;
        public GameObject wolf;
        public GameObject xenopsbird;
        public GameObject yak;
        public GameObject zebra;

        private const float k_ModelRotation = 180.0f;

        private bool m_IsQuitting = false;

        private GameObject arObject;

        private float initialFingersDistance;
        private Vector3 initialScale;
        Touch touch;
        int temp = 0;
        int temp1 = 0;
        bool zoomEnabled;
        bool rotationEnabled;

        List<DetectedPlane> m_AllPlanes = new List<DetectedPlane>();
        float rotationRate = 3.0f;    // Speed of rotation
        int fingerCount = 0;
        Vector3 fingerMove;

        string modelname = "ALLIGATOR";
        bool isObjectSelected = true;
        bool isSpeechCompleted = true;
        UnityEngine.Playables.PlayableDirector soundAnimals;
        bool deleteObject = false;

        AndroidJavaObject buttonsObject;
        AndroidJavaObject activityContext = null;

        Animator animator;
        Animator animatorAnimals;

        public AudioClip audio_alligator, audio_bear, audio_cow, audio_dog, audio_elephant, audio_fox, audio_giraffe, audio_horse, audio_impala, audio_jaguar, audio_kangaroo, audio_lion, audio_monkey, audio_nightingale, audio_owl, audio_penguin, audio_quail, audio_rabbit, audio_seal, audio_tiger, audio_urchin, audio_vulture, audio_wolf, audio_xenopsbird, audio_yak, audio_zebra;
        AudioSource audioSource;
        public void Start()
        {
            audioSource = GetComponent<AudioSource>();
        }

        /// <summary>
        /// The Unity Update() method.
        /// </summary>
        public void Update()
        {
            _UpdateApplicationLifecycle();

            Session.GetTrackables<DetectedPlane>(m_AllPlanes, TrackableQueryFilter.All);
            bool showSearchingUI = true;
            for (int i = 0; i < m_AllPlanes.Count; i++)
            {
                if (m_AllPlanes[i].TrackingState == TrackingState.Tracking)
                {
                    showSearchingUI = false;
                    break;
                }
            }

            var objectTouched = CheckObjectTouched();

            if (Input.touchCount > 0)
            {
                touch = Input.GetTouch(0);

                if (touch.phase == TouchPhase.Began)
                {
                    if (!objectTouched)
                    {
                        TrackableHit hit;
                        TrackableHitFlags filter = TrackableHitFlags.PlaneWithinPolygon;

                        if (Frame.Raycast(touch.position.x, touch.position.y, filter, out hit))
                        {
                            if ((hit.Trackable is DetectedPlane) && Vector3.Dot(FirstPersonCamera.transform.position - hit.Pose.position, hit.Pose.rotation * Vector3.up) < 0)
                            {
                                Debug.Log("Hit at back of the current DetectedPlane");
                            }
                            else
                            {
                                var hitDistance = (float)Math.Round(hit.Distance, 2);

                                switch (modelname)
                                {
                                    case "ALLIGATOR":
                                        if (arObject != null)
                                        {
                                            Destroy(arObject);
                                        }
                                        arObject = Instantiate(alligator, hit.Pose.position, hit.Pose.rotation);

                                        ChangeScaleDynamically(0.03f, hitDistance, 1.5f);

                                        animatorAnimals = arObject.GetComponent<Animator>();
                                        soundAnimals = arObject.GetComponent<UnityEngine.Playables.PlayableDirector>();

                                        if (isObjectSelected)
                                        {
                                            ShowAndHideButtons();
                                        }
                                        break;

                                    case "BEAR":
                                        if (arObject != null)
                                        {
                                            Destroy(arObject);
                                        }
                                        arObject = Instantiate(bear, hit.Pose.position, hit.Pose.rotation);

                                        ChangeScaleDynamically(0.07f, hitDistance, 1.75f);

                                        animatorAnimals = arObject.GetComponent<Animator>();
                                        soundAnimals = arObject.GetComponent<UnityEngine.Playables.PlayableDirector>();

                                        if (isObjectSelected)
                                        {
                                            ShowAndHideButtons();
                                        }
                                        break;

                                    case "COW":
                                        if (arObject != null)
                                        {
                                            Destroy(arObject);
                                        }
                                        arObject = Instantiate(cow, hit.Pose.position, hit.Pose.rotation);

                                        ChangeScaleDynamically(0.02f, hitDistance, 1.75f);

                                        animatorAnimals = arObject.GetComponent<Animator>();
                                        soundAnimals = arObject.GetComponent<UnityEngine.Playables.PlayableDirector>();

                                        if (isObjectSelected)
                                        {
                                            ShowAndHideButtons();
                                        }
                                        break;

                                    case "DOG":
                                        if (arObject != null)
                                        {
                                            Destroy(arObject);
                                        }
                                        arObject = Instantiate(dog, hit.Pose.position, hit.Pose.rotation);

                                        ChangeScaleDynamically(0.02f, hitDistance, 1.75f);

                                        animatorAnimals = arObject.GetComponent<Animator>();
                                        soundAnimals = arObject.GetComponent<UnityEngine.Playables.PlayableDirector>();

                                        if (isObjectSelected)
                                        {
                                            ShowAndHideButtons();
                                        }
                                        break;

                                    case "ELEPHANT":
                                        if (arObject != null)
                                        {
                                            Destroy(arObject);
                                        }
                                        arObject = Instantiate(elephant, hit.Pose.position, hit.Pose.rotation);

                                        ChangeScaleDynamically(0.03f, hitDistance, 1.9f);

                                        animatorAnimals = arObject.GetComponent<Animator>();
                                        soundAnimals = arObject.GetComponent<UnityEngine.Playables.PlayableDirector>();

                                        if (isObjectSelected)
                                        {
                                            ShowAndHideButtons();
                                        }
                                        break;

                                    case "FOX":
                                        if (arObject != null)
                                        {
                                            Destroy(arObject);
                                        }
                                        arObject = Instantiate(fox, hit.Pose.position, hit.Pose.rotation);

                                        ChangeScaleDynamically(0.08f, hitDistance, 1.8f);

                                        animatorAnimals = arObject.GetComponent<Animator>();
                                        soundAnimals = arObject.GetComponent<UnityEngine.Playables.PlayableDirector>();

                                        if (isObjectSelected)
                                        {
                                            ShowAndHideButtons();
                                        }
                                        break;

                                    case "GIRAFFE":
                                        if (arObject != null)
                                        {
                                            Destroy(arObject);
                                        }
                                        arObject = Instantiate(giraffe, hit.Pose.position, hit.Pose.rotation);

                                        ChangeScaleDynamically(0.40f, hitDistance, 1.8f);

                                        animatorAnimals = arObject.GetComponent<Animator>();
                                        soundAnimals = arObject.GetComponent<UnityEngine.Playables.PlayableDirector>();

                                        if (isObjectSelected)
                                        {
                                            ShowAndHideButtons();
                                        }
                                        break;

                                    case "HORSE":
                                        if (arObject != null)
                                        {
                                            Destroy(arObject);
                                        }
                                        arObject = Instantiate(horse, hit.Pose.position, hit.Pose.rotation);

                                        ChangeScaleDynamically(0.02f, hitDistance, 1.75f);

                                        animatorAnimals = arObject.GetComponent<Animator>();
                                        soundAnimals = arObject.GetComponent<UnityEngine.Playables.PlayableDirector>();

                                        if (isObjectSelected)
                                        {
                                            ShowAndHideButtons();
                                        }
                                        break;

                                    case "IMPALA":
                                        if (arObject != null)
                                        {
                                            Destroy(arObject);
                                        }
                                        arObject = Instantiate(impala, hit.Pose.position, hit.Pose.rotation);

                                        ChangeScaleDynamically(0.01f, hitDistance, 2.1f);

                                        animatorAnimals = arObject.GetComponent<Animator>();
                                        soundAnimals = arObject.GetComponent<UnityEngine.Playables.PlayableDirector>();

                                        if (isObjectSelected)
                                        {
                                            ShowAndHideButtons();
                                        }
                                        break;

                                    case "JAGUAR":
                                        if (arObject != null)
                                        {
                                            Destroy(arObject);
                                        }
                                        arObject = Instantiate(jaguar, hit.Pose.position, hit.Pose.rotation);

                                        ChangeScaleDynamically(0.001f, hitDistance, 2.25f);

                                        animatorAnimals = arObject.GetComponent<Animator>();
                                        soundAnimals = arObject.GetComponent<UnityEngine.Playables.PlayableDirector>();

                                        if (isObjectSelected)
                                        {
                                            ShowAndHideButtons();
                                        }
                                        break;

                                    case "KANGAROO":
                                        if (arObject != null)
                                        {
                                            Destroy(arObject);
                                        }
                                        arObject = Instantiate(kangaroo, hit.Pose.position, hit.Pose.rotation);

                                        ChangeScaleDynamically(0.04f, hitDistance, 2.0f);

                                        animatorAnimals = arObject.GetComponent<Animator>();
                                        soundAnimals = arObject.GetComponent<UnityEngine.Playables.PlayableDirector>();

                                        if (isObjectSelected)
                                        {
                                            ShowAndHideButtons();
                                        }
                                        break;

                                    case "LION":
                                        if (arObject != null)
                                        {
                                            Destroy(arObject);
                                        }
                                        arObject = Instantiate(lion, hit.Pose.position, hit.Pose.rotation);

                                        ChangeScaleDynamically(0.02f, hitDistance, 1.7f);

                                        animatorAnimals = arObject.GetComponent<Animator>();
                                        soundAnimals = arObject.GetComponent<UnityEngine.Playables.PlayableDirector>();

                                        if (isObjectSelected)
                                        {
                                            ShowAndHideButtons();
                                        }
                                        break;

                                    case "MONKEY":
                                        if (arObject != null)
                                        {
                                            Destroy(arObject);
                                        }
                                        arObject = Instantiate(monkey, hit.Pose.position, hit.Pose.rotation);

                                        ChangeScaleDynamically(0.2f, hitDistance, 1.4f);

                                        animatorAnimals = arObject.GetComponent<Animator>();
                                        soundAnimals = arObject.GetComponent<UnityEngine.Playables.PlayableDirector>();

                                        if (isObjectSelected)
                                        {
                                            ShowAndHideButtons();
                                        }
                                        break;

                                    case "NIGHTINGALE":
                                        if (arObject != null)
                                        {
                                            Destroy(arObject);
                                        }
                                        arObject = Instantiate(nightingale, hit.Pose.position, hit.Pose.rotation);

                                        ChangeScaleDynamically(0.03f, hitDistance, 1.9f);

                                        animatorAnimals = arObject.GetComponent<Animator>();
                                        soundAnimals = arObject.GetComponent<UnityEngine.Playables.PlayableDirector>();

                                        if (isObjectSelected)
                                        {
                                            ShowAndHideButtons();
                                        }
                                        break;

                                    case "OWL":
                                        if (arObject != null)
                                        {
                                            Destroy(arObject);
                                        }
                                        arObject = Instantiate(owl, hit.Pose.position, hit.Pose.rotation);

                                        ChangeScaleDynamically(0.02f, hitDistance, 1.75f);

                                        animatorAnimals = arObject.GetComponent<Animator>();
                                        soundAnimals = arObject.GetComponent<UnityEngine.Playables.PlayableDirector>();

                                        if (isObjectSelected)
                                        {
                                            ShowAndHideButtons();
                                        }
                                        break;

                                    case "PENGUIN":
                                        if (arObject != null)
                                        {
                                            Destroy(arObject);
                                        }
                                        arObject = Instantiate(penguin, hit.Pose.position, hit.Pose.rotation);

                                        ChangeScaleDynamically(0.02f, hitDistance, 1.7f);

                                        animatorAnimals = arObject.GetComponent<Animator>();
                                        soundAnimals = arObject.GetComponent<UnityEngine.Playables.PlayableDirector>();

                                        if (isObjectSelected)
                                        {
                                            ShowAndHideButtons();
                                        }
                                        break;

                                    case "QUAIL":
                                        if (arObject != null)
                                        {
                                            Destroy(arObject);
                                        }
                                        arObject = Instantiate(quail, hit.Pose.position, hit.Pose.rotation);

                                        ChangeScaleDynamically(0.03f, hitDistance, 1.9f);

                                        animatorAnimals = arObject.GetComponent<Animator>();
                                        soundAnimals = arObject.GetComponent<UnityEngine.Playables.PlayableDirector>();

                                        if (isObjectSelected)
                                        {
                                            ShowAndHideButtons();
                                        }

                                        break;

                                    case "RABBIT":
                                        if (arObject != null)
                                        {
                                            Destroy(arObject);
                                        }
                                        arObject = Instantiate(rabbit, hit.Pose.position, hit.Pose.rotation);

                                        ChangeScaleDynamically(0.2f, hitDistance, 2.1f);

                                        animatorAnimals = arObject.GetComponent<Animator>();
                                        soundAnimals = arObject.GetComponent<UnityEngine.Playables.PlayableDirector>();

                                        if (isObjectSelected)
                                        {
                                            ShowAndHideButtons();
                                        }
                                        break;

                                    case "SEAL":
                                        if (arObject != null)
                                        {
                                            Destroy(arObject);
                                        }
                                        arObject = Instantiate(seal, hit.Pose.position, hit.Pose.rotation);

                                        ChangeScaleDynamically(0.02f, hitDistance, 1.7f);

                                        animatorAnimals = arObject.GetComponent<Animator>();
                                        soundAnimals = arObject.GetComponent<UnityEngine.Playables.PlayableDirector>();

                                        if (isObjectSelected)
                                        {
                                            ShowAndHideButtons();
                                        }

                                        break;

                                    case "TIGER":
                                        if (arObject != null)
                                        {
                                            Destroy(arObject);
                                        }
                                        arObject = Instantiate(tiger, hit.Pose.position, hit.Pose.rotation);

                                        ChangeScaleDynamically(0.03f, hitDistance, 1.9f);

                                        animatorAnimals = arObject.GetComponent<Animator>();
                                        soundAnimals = arObject.GetComponent<UnityEngine.Playables.PlayableDirector>();

                                        if (isObjectSelected)
                                        {
                                            ShowAndHideButtons();
                                        }
                                        break;

                                    case "URCHIN":
                                        if (arObject != null)
                                        {
                                            Destroy(arObject);
                                        }
                                        arObject = Instantiate(urchin, hit.Pose.position, hit.Pose.rotation);

                                        ChangeScaleDynamically(0.01f, hitDistance, 2.1f);

                                        animatorAnimals = arObject.GetComponent<Animator>();
                                        soundAnimals = arObject.GetComponent<UnityEngine.Playables.PlayableDirector>();

                                        if (isObjectSelected)
                                        {
                                            ShowAndHideButtons();
                                        }
                                        break;

                                    case "VULTURE":
                                        if (arObject != null)
                                        {
                                            Destroy(arObject);
                                        }
                                        arObject = Instantiate(vulture, hit.Pose.position, hit.Pose.rotation);

                                        ChangeScaleDynamically(0.10f, hitDistance, 2.2f);

                                        animatorAnimals = arObject.GetComponent<Animator>();
                                        soundAnimals = arObject.GetComponent<UnityEngine.Playables.PlayableDirector>();

                                        if (isObjectSelected)
                                        {
                                            ShowAndHideButtons();
                                        }
                                        break;

                                    case "WOLF":
                                        if (arObject != null)
                                        {
                                            Destroy(arObject);
                                        }
                                        arObject = Instantiate(wolf, hit.Pose.position, hit.Pose.rotation);

                                        ChangeScaleDynamically(0.2f, hitDistance, 1.75f);

                                        animatorAnimals = arObject.GetComponent<Animator>();
                                        soundAnimals = arObject.GetComponent<UnityEngine.Playables.PlayableDirector>();

                                        if (isObjectSelected)
                                        {
                                            ShowAndHideButtons();
                                        }
                                        break;

                                    case "XENOPSBIRD":
                                        if (arObject != null)
                                        {
                                            Destroy(arObject);
                                        }
                                        arObject = Instantiate(xenopsbird, hit.Pose.position, hit.Pose.rotation);

                                        ChangeScaleDynamically(0.2f, hitDistance, 1.75f);

                                        animatorAnimals = arObject.GetComponent<Animator>();
                                        soundAnimals = arObject.GetComponent<UnityEngine.Playables.PlayableDirector>();

                                        if (isObjectSelected)
                                        {
                                            ShowAndHideButtons();
                                        }
                                        break;

                                    case "YAK":
                                        if (arObject != null)
                                        {
                                            Destroy(arObject);
                                        }
                                        arObject = Instantiate(yak, hit.Pose.position, hit.Pose.rotation);

                                        ChangeScaleDynamically(0.03f, hitDistance, 1.9f);

                                        animatorAnimals = arObject.GetComponent<Animator>();
                                        soundAnimals = arObject.GetComponent<UnityEngine.Playables.PlayableDirector>();

                                        if (isObjectSelected)
                                        {
                                            ShowAndHideButtons();
                                        }
                                        break;

                                    case "ZEBRA":
                                        if (arObject != null)
                                        {
                                            Destroy(arObject);
                                        }
                                        arObject = Instantiate(zebra, hit.Pose.position, hit.Pose.rotation);

                                        ChangeScaleDynamically(0.03f, hitDistance, 1.9f);

                                        animatorAnimals = arObject.GetComponent<Animator>();
                                        soundAnimals = arObject.GetComponent<UnityEngine.Playables.PlayableDirector>();

                                        if (isObjectSelected)
                                        {
                                            ShowAndHideButtons();
                                        }
                                        break;
                                }

                                arObject.transform.Rotate(0, k_ModelRotation, 0, Space.Self);

                                // Create an anchor to allow ARCore to track the hitpoint as understanding of
                                // the physical world evolves.
                                var anchor = hit.Trackable.CreateAnchor(hit.Pose);

                                // Make game object a child of the anchor.
                                arObject.transform.parent = anchor.transform;
                            }
                        }
                    }
                }

                if (touch.phase == TouchPhase.Moved && Input.touchCount == 1 && arObject != null)
                {
                    fingerMove = touch.deltaPosition;
                    arObject.transform.Rotate(new Vector3(0, -fingerMove.x, fingerMove.z * 0.5f) * 0.5f, Space.World);
                }
            }

            if (deleteObject)
            {
                if (arObject != null)
                {
                    Destroy(arObject);
                }
                deleteObject = false;
            }

            ifAnimationFinished();
        }

        void ChangeScaleDynamically(float verySmall, float hitDistance, float widenBy)
        {
            float small = verySmall * widenBy;
            float big = verySmall * widenBy * widenBy;
            float veryBig = verySmall * widenBy * widenBy * widenBy;

            if (hitDistance <= 0.4)
            {
                arObject.transform.localScale = new Vector3(verySmall, verySmall, verySmall);
            }
            else if (hitDistance > 0.4 && hitDistance <= 1.25)
            {
                arObject.transform.localScale = new Vector3(small, small, small);
            }
            else if (hitDistance > 1.25 && hitDistance <= 2.25)
            {
                arObject.transform.localScale = new Vector3(big, big, big);
            }
            else if (hitDistance > 2.25)
            {
                arObject.transform.localScale = new Vector3(veryBig, veryBig, veryBig);
            }
        }

        private void showTempToast(string message)
        {
            AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject unityActivity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
            if (unityActivity != null)
            {
                AndroidJavaClass toastClass = new AndroidJavaClass("android.widget.Toast");
                unityActivity.Call("runOnUiThread", new AndroidJavaRunnable(() =>
                {
                    AndroidJavaObject toastObject = toastClass.CallStatic<AndroidJavaObject>("makeText", unityActivity,
                        message, 0);
                    toastObject.Call("show");
                }));
            }
        }

        /// <summary>
        /// Check and update the application lifecycle.
        /// </summary>
        private void _UpdateApplicationLifecycle()
        {
            // Exit the app when the 'back' button is pressed.
            if (Input.GetKey(KeyCode.Escape))
            {
                Application.Quit();
            }

            // Only allow the screen to sleep when not tracking.
            if (Session.Status != SessionStatus.Tracking)
            {
                Screen.sleepTimeout = 15;
            }
            else
            {
                Screen.sleepTimeout = SleepTimeout.NeverSleep;
            }

            if (m_IsQuitting)
            {
                return;
            }

            // Quit if ARCore was unable to connect and give Unity some time for the toast to appear.
            if (Session.Status == SessionStatus.ErrorPermissionNotGranted)
            {
                _ShowAndroidToastMessage("Camera permission is needed to run this application.");
                m_IsQuitting = true;
                Invoke("_DoQuit", 0.5f);
            }
            else if (Session.Status.IsError())
            {
                _ShowAndroidToastMessage(
                    "ARCore encountered a problem connecting.  Please start the app again.");
                m_IsQuitting = true;
                Invoke("_DoQuit", 0.5f);
            }
        }

        /// <summary>
        /// Actually quit the application.
        /// </summary>
        private void _DoQuit()
        {
            Application.Quit();
        }

        /// <summary>
        /// Show an Android toast message.
        /// </summary>
        /// <param name="message">Message string to show in the toast.</param>
        private void _ShowAndroidToastMessage(string message)
        {
            AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject unityActivity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
            if (unityActivity != null)
            {
                AndroidJavaClass toastClass = new AndroidJavaClass("android.widget.Toast");
                unityActivity.Call("runOnUiThread", new AndroidJavaRunnable(() =>
                {
                    AndroidJavaObject toastObject = toastClass.CallStatic<AndroidJavaObject>("makeText", unityActivity,
                        message, 0);
                    toastObject.Call("show");
                }));
            }
        }

        public void SaveImage(string imageName)
        {
            StartCoroutine(SaveMyImage(imageName));
        }

        IEnumerator SaveMyImage(string imageName)
        {
            // The screen can be read only once the frame is drawn.
            yield return new WaitForEndOfFrame();
            NativeGallery.SaveImageToGallery(theTexture2D(), "KidsAR", imageName);
        }

        public void DisablePlane(string willDisable)
        {
            if (willDisable == "Yes")
            {
                onToggleplanes(false);
            }
            else
            {
                onToggleplanes(true);
            }
        }

        public Texture2D theTexture2D()
        {
            Texture2D texture = new Texture2D(Screen.width, Screen.height, TextureFormat.RGB24, false);
            texture.ReadPixels(new Rect(0, 0, Screen.width, Screen.height), 0, 0);
            texture.Apply();
            return texture;
        }

        public void ZoomTheObject()
        {
            AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject unityActivity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
            if (unityActivity != null)
            {
                AndroidJavaClass toastClass = new AndroidJavaClass("android.widget.Toast");
                unityActivity.Call("runOnUiThread", new AndroidJavaRunnable(() =>
                {
                    AndroidJavaObject toastObject = toastClass.CallStatic<AndroidJavaObject>("makeText", unityActivity, "Zoom", 0);
                    toastObject.Call("show");
                }));
            }
        }

        public void ChangeAlphapet(string animalName)
        {
            modelname = animalName;
        }

        public void DeleteObject(string willDelete)
        {
            if (willDelete == "Yes")
            {
                deleteObject = true;
            }
            else
            {
                deleteObject = false;
            }
        }

        public void QuiteTheApplication(string willQuit)
        {
            if (willQuit == "Yes")
            {
                Application.Quit();
            }
        }

        public void onToggleplanes(bool flag)
        {
            foreach (GameObject g in GameObject.FindGameObjectsWithTag("plane"))
            {
                Renderer plane_renderer = g.GetComponent<Renderer>();
                DetectedPlaneVisualizer planeVisualizer = g.GetComponent<DetectedPlaneVisualizer>();

                plane_renderer.enabled = flag;
                planeVisualizer.enabled = flag;
            }
        }

        public void ChangeTheScene(string thescenename)
        {
            StartCoroutine(LoadMyScenes(thescenename));
        }

        IEnumerator LoadMyScenes(string thescenename)
        {
            AsyncOperation asyncOperation = null;
            switch (thescenename)
            {
                case "LEARN ALPHABETS":
                    asyncOperation = UnityEngine.SceneManagement.SceneManager.LoadSceneAsync("AlphapetScene");
                    break;
                case "KNOW ABOUT FRUITS & VEGETABLES":
                    asyncOperation = UnityEngine.SceneManagement.SceneManager.LoadSceneAsync("FruitScene");
                    break;
                case "KNOW ABOUT ANIMALS":
                    asyncOperation = UnityEngine.SceneManagement.SceneManager.LoadSceneAsync("AnimalScene");
                    break;
            }

            while (!asyncOperation.isDone)
            {
                yield return null;
            }
        }

        public void ShowAndHideButtons()
        {
            AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");

            activityContext = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");

            AndroidJavaClass buttonsClass = new AndroidJavaClass("com.ralnerainc.kidsar.utils.ShowButtons");
            buttonsObject = buttonsClass.CallStatic<AndroidJavaObject>("instance");
            buttonsObject.Call("setContext", activityContext);

            activityContext.Call("runOnUiThread", new AndroidJavaRunnable(() =>
            {
                buttonsObject.Call("ShowButtons", "AnimalPlacerController");
            }));
        }

        public void PauseAnimation()
        {
            animatorAnimals.enabled = false;
            soundAnimals.Pause();
        }

        public void ResumeAnimation()
        {
            animatorAnimals.enabled = true;
            soundAnimals.Resume();
        }

        public void ClearScene(string willClear)
        {
            if (willClear == "Yes")
            {
                if (arObject != null)
                {
                    Destroy(arObject);
                }
                onToggleplanes(false);
            }
        }

        public void PlayAnimationAndAudio()
        {
            if (audioSource.isPlaying)
            {
                audioSource.Stop();
            }
            animatorAnimals.speed = 1;
            animatorAnimals.Rebind();
            soundAnimals.Play();
        }

        public void StopAnimationAndAudio()
        {
            animatorAnimals.speed = 400;
            soundAnimals.Stop();
        }

        public void PauseTheAnimation()
        {
            animatorAnimals.enabled = false;
            soundAnimals.Pause();
        }

        public void ResumeTheAnimation()
        {
            animatorAnimals.enabled = true;
            soundAnimals.Resume();
        }

        public void PlaySpeak(string audioname)
        {
            if (CheckIfAnimatorNotFinished())
            {
                StopAnimationAndAudio();
            }
            switch (audioname)
            {
                case "audio_alligator":
                    audioSource.clip = audio_alligator;
                    audioSource.Play();
                    break;
                case "audio_bear":
                    audioSource.clip = audio_bear;
                    audioSource.Play();
                    break;
                case "audio_cow":
                    audioSource.clip = audio_cow;
                    audioSource.Play();
                    break;
                case "audio_dog":
                    audioSource.clip = audio_dog;
                    audioSource.Play();
                    break;
                case "audio_elephant":
                    audioSource.clip = audio_elephant;
                    audioSource.Play();
                    break;
                case "audio_fox":
                    audioSource.clip = audio_fox;
                    audioSource.Play();
                    break;
                case "audio_giraffe":
                    audioSource.clip = audio_giraffe;
                    audioSource.Play();
                    break;
                case "audio_horse":
                    audioSource.clip = audio_horse;
                    audioSource.Play();
                    break;
                case "audio_impala":
                    audioSource.clip = audio_impala;
                    audioSource.Play();
                    break;
                case "audio_jaguar":
                    audioSource.clip = audio_jaguar;
                    audioSource.Play();
                    break;
                case "audio_kangaroo":
                    audioSource.clip = audio_kangaroo;
                    audioSource.Play();
                    break;
                case "audio_lion":
                    audioSource.clip = audio_lion;
                    audioSource.Play();
                    break;
                case "audio_monkey":
                    audioSource.clip = audio_monkey;
                    audioSource.Play();
                    break;
                case "audio_nightingale":
                    audioSource.clip = audio_nightingale;
                    audioSource.Play();
                    break;
                case "audio_owl":
                    audioSource.clip = audio_owl;
                    audioSource.Play();
                    break;
                case "audio_penguin":
                    audioSource.clip = audio_penguin;
                    audioSource.Play();
                    break;
                case "audio_quail":
                    audioSource.clip = audio_quail;
                    audioSource.Play();
                    break;
                case "audio_rabbit":
                    audioSource.clip = audio_rabbit;
                    audioSource.Play();
                    break;
                case "audio_seal":
                    audioSource.clip = audio_seal;
                    audioSource.Play();
                    break;
                case "audio_tiger":
                    audioSource.clip = audio_tiger;
                    audioSource.Play();
                    break;
                case "audio_urchin":
                    audioSource.clip = audio_urchin;
                    audioSource.Play();
                    break;
                case "audio_vulture":
                    audioSource.clip = audio_vulture;
                    audioSource.Play();
                    break;
                case "audio_wolf":
                    audioSource.clip = audio_wolf;
                    audioSource.Play();
                    break;
                case "audio_xenopsbird":
                    audioSource.clip = audio_xenopsbird;
                    audioSource.Play();
                    break;
                case "audio_yak":
                    audioSource.clip = audio_yak;
                    audioSource.Play();
                    break;
                case "audio_zebra":
                    audioSource.clip = audio_zebra;
                    audioSource.Play();
                    break;
            }
        }

        public void StartAnimation()
        {
            animatorAnimals.speed = 1;
            animatorAnimals.Rebind();
        }

        public void StopAnimation()
        {
            animatorAnimals.speed = 200;
        }



        public bool AnimatorIsPlaying()
        {
            return animatorAnimals.GetCurrentAnimatorStateInfo(0).length >
                   animatorAnimals.GetCurrentAnimatorStateInfo(0).normalizedTime;
        }

        public void StopPlayAudio(string willStop)
        {
            if (audioSource.isPlaying)
            {
                audioSource.Stop();
            }
        }

        public void ifAnimationFinished()
        {
            if (animatorAnimals != null)
            {
                if (animatorAnimals.GetCurrentAnimatorStateInfo(0).normalizedTime > 1 &&
                   !animatorAnimals.IsInTransition(0))
                {
                    AndroidJavaClass buttonsClass = new AndroidJavaClass("com.ralnerainc.kidsar.utils.ShowButtons");
                    buttonsObject = buttonsClass.CallStatic<AndroidJavaObject>("instance");
                    buttonsObject.Call("setContext", activityContext);

                    activityContext.Call("runOnUiThread", new AndroidJavaRunnable(() =>
                    {
                        buttonsObject.Call("ResumeAnimation", "Stopped");
                    }));
                }
                else
                {
                    AndroidJavaClass buttonsClass = new AndroidJavaClass("com.ralnerainc.kidsar.utils.ShowButtons");
                    buttonsObject = buttonsClass.CallStatic<AndroidJavaObject>("instance");
                    buttonsObject.Call("setContext", activityContext);

                    activityContext.Call("runOnUiThread", new AndroidJavaRunnable(() =>
                    {
                        buttonsObject.Call("ResumeAnimation", "Playing");
                    }));
                }
            }
        }

        public bool CheckObjectTouched()
        {
            if (Input.touchCount > 0)
            {
                Touch touch = Input.GetTouch(0);

                if (touch.phase == UnityEngine.TouchPhase.Began)
                {
                    RaycastHit hit;
                    Ray ray = Camera.main.ScreenPointToRay(touch.position);
                    if (Physics.Raycast(ray, out hit, 50.0f))
                    {
                        if (hit.transform.tag == "3dobject")
                        {
                            Debug.Log("Touched " + hit.transform.tag);
                            return true;
                        }
                    }
                }
            }
            return false;
        }

        public bool CheckIfAnimatorNotFinished()
        {
            if (animatorAnimals.GetCurrentAnimatorStateInfo(0).normalizedTime > 1 && !animatorAnimals.IsInTransition(0))
            {
                return false;
            }
            return true;
        }
    }
}
