/*
 * A distraction that cats gather at: cats entering its trigger start eating and are kept in a
 * list, and once more than four are listed, any further trigger entry has a one in five chance of
 * starting a brawl. A brawl stops the listed cats eating and, on a random 0.3 to 0.6 second timer
 * run from Update, may hurt and drop one cat at a time. FadeOutDistraction swaps in the eaten
 * visual and starts an eight second countdown. When it expires, the eaten fade calls back
 * DistractionEatenFaded, which destroys the object.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Distraction : MonoBehaviour {
    private AudioController audioController;
    public InterfaceTweenFade distractionFade;
    public InterfaceTweenFade distractionEatenFade;

    private bool distractionComplete = false;

    /// <summary>
    /// Overwritten with eatenTimerSet when FadeOutDistraction starts the countdown, so this
    /// starting value is never counted down.
    /// </summary>
    private float eatenTimer = 2f;
    private float eatenTimerSet = 8f;
    private bool runTimer = false;

    /// <summary>
    /// Random.Range(0, 5) on ints returns 0 to 4, so matching 4 gives a one in five chance.
    /// </summary>
    private int brawlChance = 5;

    private float brawlCatRemoveTimerSet = 0.3f;

    private int brawlRemoveCatChance = 2;

    /// <summary>
    /// Caps the cats hurt per brawl; after six, CheckBrawl stops resetting the timer and does
    /// nothing more.
    /// </summary>
    private int brawlRemoveCountMax = 6;

    public ParticleSystem landingEffect;

    public ParticleSystem brawlEffect;

    [HideInInspector]
    public bool brawl = false;
    private float brawlCatRemoveTimer = 0f;
    private int brawlRemoveCount = 0;
    private bool brawlAudioPlaying = false;
    private int brawlAudioIndex = -1;

    private List<Cat> cats = new List<Cat>();

    private void OnDisable() {
        Destroy(this.gameObject);
    }

    void Start () {
        audioController = AudioController.instance;

		StartCoroutine(LandEffect());
	}
	
    IEnumerator LandEffect() {
        yield return new WaitForSeconds(0.3f);

        landingEffect.Play();
    }

    void Update () {
        CheckBrawl();

        DistractionEatenTimer();
    }

    public void FadeOutDistraction() {
        if(brawl) {
            brawlEffect.Stop();
        } else {
            audioController.gameBreakFinish.Play();
        }

        if(brawlAudioPlaying) {
            audioController.catBrawl.StopSpecific(brawlAudioIndex);
            brawlAudioPlaying = false;
        }

        distractionFade.FadeOut();
        distractionEatenFade.FadeIn();

        distractionComplete = true;

        runTimer = true;
        eatenTimer = eatenTimerSet;
    }

    public void FadeOutDistractionEaten() {
        // The message is set before FadeOut so the finished fade calls DistractionEatenFaded and
        // the object is destroyed.
        distractionEatenFade.fadeOut_sendMessage = true;
        distractionEatenFade.fadeOut_messageTarget = this.gameObject;
        distractionEatenFade.fadeOut_message = "DistractionEatenFaded";

        distractionEatenFade.FadeOut();
    }

    public void DistractionEatenTimer() {
        if(runTimer) {
            if(eatenTimer > 0) {
                eatenTimer -= Time.deltaTime;
            } else {
                runTimer = false;
                FadeOutDistractionEaten();
            }
        }
    }

    public void DistractionEatenFaded() {
        Destroy(this.gameObject);
    }

    void OnTriggerEnter(Collider col) {
        // Once the distraction is complete, new entries are ignored, though exits still remove
        // cats.
        if(!distractionComplete) {
            if(col.transform.tag == "Cat") {
                Cat cat = col.GetComponent<Cat>();
                
                // Cats arriving mid-brawl are listed without eating, so they can be hurt too.
                if(!brawl) cat.StartEating();

                cats.Add(cat);
            }

            // Runs after any collider entry, not only cats.
            if(cats.Count > 4 && !brawl) {
                if(Random.Range(0, brawlChance) == brawlChance-1) CreateBrawl();
            }
        }
    }

    void OnTriggerExit(Collider col) {
        if(col.transform.tag == "Cat") {
            Cat cat = col.GetComponent<Cat>();

            // Removes only the first match, so a cat listed twice keeps one entry.
            for(int i=0;i<cats.Count;i++) {
                if(cats[i] == cat) {
                    cats.RemoveAt(i);
                    break;
                }
            }
        }
    }

    public void CreateBrawl() {
        brawl = true;

        brawlEffect.Play();

        brawlAudioIndex = audioController.catBrawl.PlaySpecific();
        brawlAudioPlaying = true;

        brawlCatRemoveTimer = Random.Range(brawlCatRemoveTimerSet, brawlCatRemoveTimerSet*2f);

        for(int i=0;i<cats.Count;i++) {
            cats[i].StopEating();
        }
    }

    public void CheckBrawl() {
        if(brawl) {
            if(brawlCatRemoveTimer > 0) {
                brawlCatRemoveTimer -= Time.deltaTime;
            } else {
                if(brawlRemoveCount < brawlRemoveCountMax) {
                    // With a chance of two, each timer expiry hurts a random cat half the time,
                    // and the timer resets either way.
                    if(cats.Count > 0 && Random.Range(0, brawlRemoveCatChance) == brawlRemoveCatChance-1) {
                        brawlRemoveCount++;
                        int i = Random.Range(0, cats.Count);
                        cats[i].ButHurt();
                        cats.RemoveAt(i);
                    }

                    brawlCatRemoveTimer = Random.Range(brawlCatRemoveTimerSet, brawlCatRemoveTimerSet*2f);
                }
            }
        }
    }

}
