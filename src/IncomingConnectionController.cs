/*
 * Runs the game's levels as a series of timed incoming calls. RunNextLevel advances a one-based
 * level counter, and RunLevel restarts the level coroutine. That coroutine sets up stress and
 * clock, picks channels, splits the level's wires among them and fills the sockets. It then places
 * a call whenever the interval has passed and some channel has a wire to spare, marking one wire
 * busy until freeWireWhenCallEnds releases it. After the last call the screen fades and the next
 * level starts, or the win screen shows; LostGame ends the run with the fired screen instead.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class IncomingConnectionController : MonoBehaviour
{
    public static IncomingConnectionController instance;

    public Level[] levels;
    [ReadOnly]
    public Level levelBeingRun;
    [ReadOnly]
    public int currentlyRunningLevel;

    IEnumerator runningLevelRoutine;

    public const float delayBeforeLevelStart = 4.0f;
    public const float timeToWaitBeforeRetryingToFindAvailableWire = 1.0f;
    void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
        else
        {
            Destroy(this);
        }
    }

    [ContextMenu("Run Next Level")]
    public bool RunNextLevel()
    {
        // The counter is incremented first and used one-based, so from 0 it becomes 1 and runs
        // levels[0]. A null entry or running past the array returns false, which playNextLevel
        // treats as a win.
        currentlyRunningLevel++;
        if (currentlyRunningLevel-1 < levels.Length)
        {
            // Starting level one swaps the opening music for the main track.
            if(currentlyRunningLevel == 1)
            {
                AudioManager.instance.Play("music");
                AudioManager.instance.Stop("music_opening");
            }
            if (levels[currentlyRunningLevel-1] != null)
            {
                RunLevel(levels[currentlyRunningLevel-1]);
                return true;
            }
        }
        else
        {
            Debug.LogError("NO Mo levels to run");
        }
        return false;
    }

    public void RunLevel(Level levelToRun)
    {
        // Clearing the sockets and stopping any running level coroutine first means only one level
        // drives calls at a time.
        SocketController.instance.ClearAllSockets();
        TopSocketController.instance.ClearAllSockets();
        if (runningLevelRoutine != null)
        {
            StopCoroutine(runningLevelRoutine);
            runningLevelRoutine = null;
        }
        runningLevelRoutine = runLevel(levelToRun);
        StartCoroutine(runningLevelRoutine);
    }

    IEnumerator runLevel(Level levelToRun)
    {
        // Every chosen channel gets at least one wire, so fewer wires than channels cannot be
        // split.
        if (levelToRun.numberOfWires < levelToRun.numberOfChannels)
        {
            Debug.LogError("Level has more channels than cables configured - not running");
            yield break;
        }

        levelBeingRun = levelToRun;

        StressLights.instance.Clear();
        Clock.instance.Clear();

        StressLights.instance.totalPossibleStress = levelToRun.levelStressCap;
        Clock.instance.SetCountDown(levelToRun.levelTimeLength);

        SocketChannelSettings[] channelsUsed           = getRandomChannels(levelToRun.numberOfChannels);
        
        // Wire counts cap how many calls each channel may hold at once; the in-use counts start at
        // zero.
        Dictionary<SocketChannelSettings, int> numberOfWiresAvailPerChannel = getNumberOfWiresPerChannel(channelsUsed, levelToRun.numberOfWires);
        Dictionary<SocketChannelSettings, int> numberOfWiresInUsePerChannel = initialiseDictionaryWithChannels(channelsUsed, 0);

        SocketController.instance.FillSocketsFromAvailable(numberOfWiresAvailPerChannel);

        float timeOfLastCall = Time.time;
        int numberOfCallsLeftInLevel = levelToRun.totalCallsToReceive;

        while (numberOfCallsLeftInLevel > 0)
        {
            // wait a bit to start the level off
            while(Time.time - timeOfLastCall < delayBeforeLevelStart)
            {
                yield return null;
            }

            // The four-second wait above is measured from the last call, so it applies before
            // every call. With avgIntervalBetweenConnections 6 calls come about 6 seconds apart,
            // but with 2 they still come about 4 seconds apart.
            if (Time.time - timeOfLastCall > levelToRun.avgIntervalBetweenConnections)
            {
                List<SocketChannelSettings> channelsWithSlotFree = getChannelsWithSlotFree(channelsUsed, numberOfWiresInUsePerChannel, numberOfWiresAvailPerChannel);
                
                // wait until a channel is free
                while(channelsWithSlotFree.Count == 0)
                {
                    // Rechecked once a second; slots free up as freeWireWhenCallEnds coroutines
                    // finish.
                    channelsWithSlotFree = getChannelsWithSlotFree(channelsUsed, numberOfWiresInUsePerChannel, numberOfWiresAvailPerChannel);
                    yield return new WaitForSeconds(timeToWaitBeforeRetryingToFindAvailableWire);
                }
                
                // The integer Random.Range excludes its upper bound, so any free channel can be
                // chosen.
                SocketChannelSettings channelToReceiveCall = channelsWithSlotFree[Random.Range(0, channelsWithSlotFree.Count)];
                
                TopSocketController.instance.setCallReceived(channelToReceiveCall, levelToRun.avgConnectionDuration);
                // The call holds one of its channel's wires until it ends.
                numberOfWiresInUsePerChannel[channelToReceiveCall]++;
                StartCoroutine(freeWireWhenCallEnds(numberOfWiresInUsePerChannel, channelToReceiveCall, levelToRun.avgConnectionDuration));
                timeOfLastCall = Time.time;
                // Calls are counted when they are placed, not when they end.
                numberOfCallsLeftInLevel -= 1;
            }
            else
            {
                yield return null;
            }
        }

        // Clearing this right after the last call is placed makes setScoreType ignore the results
        // of calls still in progress.
        levelBeingRun = null;
        StartCoroutine(playNextLevel());
    }

    IEnumerator freeWireWhenCallEnds(Dictionary<SocketChannelSettings, int> numberOfWiresInUsePerChannel, SocketChannelSettings channel, float lengthOfCall)
    {
        // Every call lasts avgConnectionDuration here, the same duration passed to
        // setCallReceived.
        yield return new WaitForSeconds(lengthOfCall);
        numberOfWiresInUsePerChannel[channel]--;
    }

    IEnumerator playNextLevel()
    {
        // The next level starts after a three-second fade measured in scaled game time.
        FadeCanvas.instance.setFade(true);

        float timeAtStart = Time.time;
        while (Time.time - timeAtStart < 3.0f)
        {
            yield return null;
        }
        
        if (RunNextLevel())
        {
            FadeCanvas.instance.setFade(false);
        }
        else
        {
            WonGame();
            SocketController.instance.ClearAllSockets();
            TopSocketController.instance.ClearAllSockets();
        }

        yield break;
    }

    public SocketChannelSettings[] getRandomChannels(int numberOfChannelToGrab)
    {
        List<SocketChannelSettings> channelsToPickFrom = HayWiresSettings.socketSettings.availableChannels.ToList();
        
        List<SocketChannelSettings> channelsGrabbed = new List<SocketChannelSettings>();
        
        while (numberOfChannelToGrab > 0)
        {
            if (channelsToPickFrom.Count > 0)
            {
                SocketChannelSettings channel = channelsToPickFrom[Random.Range(0, channelsToPickFrom.Count)];

                // Each pick is removed from the pool, so this loop only repeats when the source
                // array holds the same channel twice.
                while(channelsGrabbed.Contains(channel))
                {
                    channel = channelsToPickFrom[Random.Range(0, channelsToPickFrom.Count)];
                }

                channelsGrabbed.Add(channel);
                channelsToPickFrom.Remove(channel);

                numberOfChannelToGrab--;
            }
            else
            {
                // Asking for more channels than exist returns all of them rather than failing.
                numberOfChannelToGrab = 0;
            }
        }

        return channelsGrabbed.ToArray();
    }

    public Dictionary<SocketChannelSettings, int> getNumberOfWiresPerChannel(SocketChannelSettings[] channelsArray, int totalWires)
    {
        Dictionary<SocketChannelSettings, int> dictToReturn = initialiseDictionaryWithChannels(channelsArray, 1);

        // Each channel already holds one wire, and the remaining wires (totalWires minus the
        // channel count) are dealt at random. With 3 channels and 7 wires, each starts at 1 and 4
        // more are spread, giving for example 3, 2 and 2.
        for(int i = 0; i < totalWires-channelsArray.Length; i++)
        {
            SocketChannelSettings channelToAdd = channelsArray[Random.Range(0, channelsArray.Length)];

            dictToReturn[channelToAdd]++;
        }
        
        

        return dictToReturn;
    }

    public Dictionary<SocketChannelSettings, int> initialiseDictionaryWithChannels(SocketChannelSettings[] channelsArray, int initValue)
    {
        Dictionary<SocketChannelSettings, int> dictToReturn = new Dictionary<SocketChannelSettings, int>();
        for (int i = 0; i< channelsArray.Length; i++)
        {
            // Dictionary.Add throws on a repeated channel, so the array must hold distinct
            // channels.
            dictToReturn.Add(channelsArray[i], initValue);
        }

        return dictToReturn;
    }

    public List<SocketChannelSettings> getChannelsWithSlotFree(SocketChannelSettings[] channelsUsed, Dictionary<SocketChannelSettings, int> numberOfWiresInUsePerChannel, Dictionary<SocketChannelSettings, int> numberOfWiresAvailPerChannel)
    {
        List<SocketChannelSettings> channelsToReturn = new List<SocketChannelSettings>();
        
        for (int i = 0; i < channelsUsed.Length; i++)
        {
            // A channel has a free slot while its busy wires are fewer than its allotted wires.
            if(numberOfWiresInUsePerChannel[channelsUsed[i]] < numberOfWiresAvailPerChannel[channelsUsed[i]])
            {
                channelsToReturn.Add(channelsUsed[i]);
            }
        }

        return channelsToReturn;
    }

    public void setScoreType(ScoreType typeToScore)
    {
        // Scores only count while a level is running; other ScoreType values leave stress
        // unchanged.
        if (levelBeingRun != null)
        {
            if (typeToScore == ScoreType.callComplete)
            {
                StressLights.instance.addStress(levelBeingRun.stressChangeForCallSuccess);
            }
            else if (typeToScore == ScoreType.callFailed)
            {
                StressLights.instance.addStress(levelBeingRun.stressChangeForCallFail);
            }
        }
    }

    public void LostGame()
    {
        // Losing ends the level: no more calls, no more stress and no next level.
        StopCoroutine(runningLevelRoutine);
        levelBeingRun = null;
        FadeCanvas.instance.setFade(true);
        StartCoroutine(RunFailedScreen());
    }

    public void WonGame()
    {
        FadeCanvas.instance.setFade(true);
        StartCoroutine(RunWonScreen());
    }

    /// <summary>
    /// Waits two seconds, then resets the board, stress, clock and level counter so the next
    /// RunNextLevel starts again at level one. It then shows the win screen and fades back in two
    /// seconds later.
    /// </summary>
    IEnumerator RunWonScreen()
    {
        yield return new WaitForSeconds(2.0f);


        SocketController.instance.ClearAllSockets();
        TopSocketController.instance.ClearAllSockets();

        StressLights.instance.Clear();
        Clock.instance.Clear();
        currentlyRunningLevel = 0;

        FadeCanvas.instance.showWIN();
        AudioManager.instance.Play("connection_successful");

        yield return new WaitForSeconds(2.0f);
        FadeCanvas.instance.setFade(false);
    }

    /// <summary>
    /// Follows the same steps as RunWonScreen but shows the fired screen and plays the failure
    /// sound.
    /// </summary>
    IEnumerator RunFailedScreen()
    {
        yield return new WaitForSeconds(2.0f);


        SocketController.instance.ClearAllSockets();
        TopSocketController.instance.ClearAllSockets();
        
        StressLights.instance.Clear();
        Clock.instance.Clear();
        currentlyRunningLevel = 0;

        FadeCanvas.instance.showFired();
        AudioManager.instance.Play("light_failed_spark");

        yield return new WaitForSeconds(2.0f);
        FadeCanvas.instance.setFade(false);
    }
}
