/*
 * Runs the pauses between stages. TimeManager calls Stage2 or Stage3, which show the stage title,
 * switch the music, stop the clock and start the stage and curtain animations. While timeScale is
 * 0, pressing Space clears the text and resumes both time and counting. StopTime, ResetEverything
 * and CurtainOut are public steps for other callers.
 */
using UnityEngine;
using UnityEngine.UI;

public class StageController : MonoBehaviour
{
    Animator stageAnim;
    public Animator curtainAnim;
    public TimeManager timeManager;
    GameObject[] notas;
    GameObject[] generadores;
    public Text stageText;
    public Text clientText;
    public Text spaceText;
    public AudioClip stage1theme;
    public AudioClip stage2theme;
    public AudioClip stage3theme;
    public AudioSource stageAudioSource;
    public MenuIntroMusic menuIntroMusic;

    // Start is called before the first frame update
    void Start()
    {
        menuIntroMusic = FindObjectOfType<MenuIntroMusic>();
        // Destroys any MenuIntroMusic object found in the scene, leaving stageAudioSource as the
        // only music source set up here.
        if(menuIntroMusic != null)
        {
            Destroy(menuIntroMusic.gameObject);
        }
 

        stageText.text = "STAGE 1";
        clientText.text = "Client: Cirno";
        spaceText.text = "Press SPACE to continue";
        // Stage 1's clip is only assigned here, while Stage2 and Stage3 also call Play.
        stageAudioSource.clip = stage1theme;
        stageAnim = GetComponent<Animator>();
    }

    // Update is called once per frame
    void Update()
    {
        // Space resumes play only while time is frozen, and StopTime is what sets timeScale to 0.
        if (Time.timeScale == 0)
        {
            if (Input.GetKeyDown(KeyCode.Space))
            {
                stageText.text = "";
                clientText.text = "";
                spaceText.text = "";
                Time.timeScale = 1;             
                timeManager.canCount = true;                
            }
        }   
    }

    public void StopTime()
    {
        Time.timeScale = 0;
        // Resets the clock to startingTime, which puts it back above TimeManager's zero check and
        // its 20-second blink threshold.
        timeManager.currentTime = timeManager.startingTime;
    }

    public void Stage2()
    {
        stageText.text = "STAGE 2";
        clientText.text = "Client: Kotohime";
        spaceText.text = "Press SPACE to continue";
        stageAudioSource.clip = stage2theme;
        stageAudioSource.Play();
        // Stops TimeManager from counting, so its zero check cannot advance the stage again until
        // Space resumes play.
        timeManager.canCount = false;    
        stageAnim.Play("StageAnim2");
        curtainAnim.Play("CurtainIn");
    }

    public void Stage3()
    {
        stageText.text = "STAGE 3";
        clientText.text = "Client: Yuuka";
        spaceText.text = "Press SPACE to continue";
        stageAudioSource.clip = stage3theme;
        stageAudioSource.Play();
        timeManager.canCount = false;
        stageAnim.Play("StageAnim3");
        curtainAnim.Play("CurtainIn");
    }

    /// <summary>
    /// Destroys every object tagged Arrow and zeroes each Generator's spawn timer. Each
    /// Generator-tagged object must carry a NoteGenerator, and it keeps its current random
    /// interval.
    /// </summary>
    public void ResetEverything()
    {
        notas = GameObject.FindGameObjectsWithTag("Arrow");

        for(int i = 0; i < notas.Length; i++)
        {
            Destroy(notas[i]);
        }

        generadores = GameObject.FindGameObjectsWithTag("Generator");

        for (int i = 0; i < generadores.Length; i++)
        {
            generadores[i].GetComponent<NoteGenerator>().timeToSpawn = 0f;
        }
    }

    public void CurtainOut()
    {
        curtainAnim.Play("CurtainOut");
    }
}
