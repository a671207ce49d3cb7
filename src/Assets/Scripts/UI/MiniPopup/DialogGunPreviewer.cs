/*
 * Plays a frame-sequence preview of a gun. SetGun builds the frame paths from the mapped gun name,
 * mutes music during playback, and remembers the earlier mute state so Cancel can restore it
 * before stopping the video and closing.
 */
using UnityEngine;
using UnityEngine.UI;

public class DialogGunPreviewer : MonoBehaviour
{
	public Button btnCancel;
	public VideoPlayer vidPlayer;
	public bool previousMusicStateMuted=false;

	void Start ()
	{
		btnCancel.onClick.AddListener (() => {
			SoundPlayer.Ins.muteMusic(previousMusicStateMuted);
			vidPlayer.Stop();
			Destroy (gameObject);
        }); 
    }

    public void SetGun(Constants.ZCWeapon gun)
    {
		DialogMan.Ins.ShowWaiting (true, 10);
		var gunName = Mapping.GetGunName (gun);
		var frameCount = Mapping.GetGunPreviewFrameCount (gun);
		// Frames live under "PreviewGun/<name>", and each frame name starts with "<name>/<name>".
		var path = "PreviewGun/" + gunName;
		var prefixFrameName = path + "/" + gunName;
		this.vidPlayer.Init (path, gunName + "_", frameCount, prefixFrameName);
		DialogMan.Ins.ShowWaiting (false, 10);
		// Read before muting, so Cancel returns music to how the player had it.
		this.previousMusicStateMuted = SoundPlayer.Ins.getIsMuteMusic();
		SoundPlayer.Ins.muteMusic (true);
		this.vidPlayer.Play (PlayerSave.Ins.SoundOn);
    }
}
