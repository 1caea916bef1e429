/*
 * Plays all game audio through one designated instance. Start registers an instance as the static
 * handler, and each play or stop method called on any other instance forwards to that handler, so
 * objects that hold their own SoundHandler reference still drive one shared set of AudioSources.
 * Looping rover sounds are switched on and off by boolean setters, and one-shot sounds are played
 * directly. Voice-over goes through a single source whose volume follows the static VOEnabled
 * flag, which can be set before any instance exists and is applied when Start runs.
 */
using UnityEngine;

public class SoundHandler : MonoBehaviour
{


    /// <summary>
    /// Set by whichever instance ran Start last, and null until then. The methods below forward to
    /// it whenever they are called on a different instance.
    /// </summary>
    public static SoundHandler handler;

    public AudioSource Generic_Click;
    public AudioSource Generic_MouseOver;
    public AudioSource Generic_Drop;
    public AudioSource RoverSendCommand;

    public AudioSource RoverMoveLoop;
    public AudioSource RoverHibernateLoop;
    public AudioSource RoverDrillLoop;
    public AudioSource RoverScanLoop;
    public AudioSource RoverInspectLoop;

    public AudioSource RoverBuff;
    public AudioSource RoverInterrupted;

    /// <summary>
    /// Static so it can be set before any SoundHandler has started. Start and setVOState turn it
    /// into a RoverVO volume of 0 when off and 0.8 when on.
    /// </summary>
    public static bool VOEnabled = true;
    public AudioSource RoverVO;
    public AudioSource Music;
    public AudioSource FX;

    // Use this for initialization
    void Start ()
    {
        // Registration happens in Start, so calls made on another instance before this runs find
        // handler null and play on that instance's own sources.
        handler = this;
        if (!VOEnabled)
        {
            handler.RoverVO.volume = 0.0f;
        }
        else
        {
            handler.RoverVO.volume = 0.8f;
        }
    }

    public static void setVOState(bool state)
    {
        VOEnabled = state;
        // With no instance yet, only the flag is stored, and Start applies it to the volume later.
        if (handler != null)
        {
            if (!VOEnabled)
            {
                handler.RoverVO.volume = 0.0f;
            }
            else
            {
                handler.RoverVO.volume = 0.8f;
            }
        }
    }

    // Update is called once per frame
    void Update ()
    {
		
	}

    public void setRoverMoveLoopState(bool state)
    {
        // This is the forwarding check every method below shares: an instance that is not the
        // handler delegates to it, and when handler is null the call runs on this instance's own
        // sources.
        if (this != handler && handler != null)
        {
            handler.setRoverMoveLoopState(state);
        }
        else
        {
            if (state)
            {
                RoverMoveLoop.Play();
            }
            else
            {
                RoverMoveLoop.Stop();
            }
        }
    }

    public void setRoverInspectLoopState(bool state)
    {
        if (this != handler && handler != null)
        {
            handler.setRoverInspectLoopState(state);
        }
        else
        {
            if (state)
            {
                RoverInspectLoop.Play();
            }
            else
            {
                RoverInspectLoop.Stop();
            }
        }
    }

    public void setRoverDrillLoopState(bool state)
    {
        if (this != handler && handler != null)
        {
            handler.setRoverDrillLoopState(state);
        }
        else
        {
            if (state)
            {
                RoverDrillLoop.Play();
            }
            else
            {
                RoverDrillLoop.Stop();
            }
        }
    }

    public void setRoverHibernateLoopState(bool state)
    {
        if (this != handler && handler != null)
        {
            handler.setRoverHibernateLoopState(state);
        }
        else
        {
            if (state)
            {
                RoverHibernateLoop.Play();
            }
            else
            {
                RoverHibernateLoop.Stop();
            }
        }
    }

    public void setRoverScanLoopState(bool state)
    {
        if (this != handler && handler != null)
        {
            handler.setRoverScanLoopState(state);
        }
        else
        {
            if (state)
            {
                RoverScanLoop.Play();
            }
            else
            {
                RoverScanLoop.Stop();
            }
        }
    }


    /// <summary>
    /// Switches the RoverInterrupted source on and off with the same pattern as the loop setters.
    /// </summary>
    public void setRoverInterruptLoopState(bool state)
    {
        if (this != handler && handler != null)
        {
            handler.setRoverInterruptLoopState(state);
        }
        else
        {
            if (state)
            {
                RoverInterrupted.Play();
            }
            else
            {
                RoverInterrupted.Stop();
            }
        }
    }

    public void playClick()
    {
        if (this != handler && handler != null)
        {
            handler.playClick();
        }
        else
        {
            Generic_Click.Play();
        }
    }

    public void playMouseOver()
    {
        if (this != handler && handler != null)
        {
            handler.playMouseOver();
        }
        else
        {
            Generic_MouseOver.Play();
        }
    }

    public void playSendCommand()
    {
        if (this != handler && handler != null)
        {
            handler.playSendCommand();
        }
        else
        {
            RoverSendCommand.Play();
        }
    }

    public void playDrop()
    {
        if (this != handler && handler != null)
        {
            handler.playDrop();
        }
        else
        {
            Generic_Drop.Play();
        }
    }

    public void playRoverBuff()
    {
        if (this != handler && handler != null)
        {
            handler.playRoverBuff();
        }
        else
        {
            RoverBuff.Play();
        }
    }

    public void playRoverVO(AudioClip clip)
    {
        if (this != handler && handler != null)
        {
            handler.playRoverVO(clip);
        }
        else
        {
            // Asking for the clip that is already playing is ignored, so it does not restart from
            // the beginning. A different clip, or the same clip after it has finished, stops the
            // source and starts the new one.
            if (RoverVO.clip == clip && RoverVO.isPlaying)
            {
                return;
            }
            RoverVO.Stop();
            RoverVO.clip = clip;
            RoverVO.Play();
        }
    }

    public void stopRoverVO()
    {
        if (this != handler && handler != null)
        {
            handler.stopRoverVO();
        }
        else
        {
            RoverVO.Stop();
        }
    }

    /// <summary>
    /// Voice and music are left alone.
    /// </summary>
    public void stopAllSFX()
    {
        // The return keeps a forwarding instance from also stopping its own sources after
        // delegating.
        if (this != handler && handler != null)
        {
            handler.stopAllSFX();
            return;
        }
        // The generic click, mouse-over and drop sounds and the FX source are not stopped here
        // either.
        RoverSendCommand.Stop();
        RoverMoveLoop.Stop();
        RoverHibernateLoop.Stop();
        RoverDrillLoop.Stop();
        RoverScanLoop.Stop();
        RoverInspectLoop.Stop();
        RoverBuff.Stop();
        RoverInterrupted.Stop();
    }
}
