/*
 * Plays background music and sound effects from two child AudioSources, with an on/off switch
 * stored in PlayerPrefs under "Audio" (0 on, 1 off, 0 if missing). Awake reads that switch, Start
 * binds the first child source to music and the second to voice, and Update keeps music playing or
 * stopped according to _isActive and playMusic. Clips are picked by name from the inspector
 * arrays, and pooled effect sounds are spawned through PoolManager.
 */
using UnityEngine;

public class MusicPlayList : MonoBehaviour
{
    public static MusicPlayList instance;
    private AudioSource _player;
    private bool _songPlaying = false;
    public AudioClip[] songs;
    public AudioClip[] voiceClipArray;
    private AudioSource _voicePlayer;
    public bool playMusic = true; //判断是否下一首
    public bool playVoice = true;
    private bool _isActive = false;
    public bool IsActive {
        get {
            return _isActive;
        }
    }

    void Awake( )
    {
        instance = this;
        if( !PlayerPrefs.HasKey( "Audio" ) )
        {
            PlayerPrefs.SetInt( "Audio", 0 );
        }

        int audioSetting = PlayerPrefs.GetInt( "Audio" );
        if( audioSetting == 0 )
        {
            _isActive = true;
        }
        else
        {
            _isActive = false;
        }
    }

    void Start( )
    {
        AudioSource[] audioSources = GetComponentsInChildren<AudioSource>( );
        // Needs at least two AudioSources under this object; index 0 is music, index 1 is voice.
        _player = audioSources[0];
        _voicePlayer = audioSources[1];
        //使休眠也能播放声音
        Application.runInBackground = true;
    }

    void Update( )
    {
        if( !_isActive )
        {
            if( _player.isPlaying )
            {
                _player.Stop();
            }
            return;
        }

        if( playMusic )
        {
            // When the source stops after Play, _songPlaying is cleared and the next frame calls
            // Play again, so the current clip repeats; the same reset restarts music a frame later
            // after audio is switched back on.
            if( !_songPlaying )
            {
                _player.Play();
                _songPlaying = true;
            }
            else
            {
                if( !_player.isPlaying )
                {
                    _songPlaying = false;
                }
            }
        }
        else
        {
            if( _player.isPlaying )
            {
                _player.Stop();
            }
        }
    }

    /// <summary>
    /// 设置声音开关
    /// </summary>
    public void SetAudioEnable()
    {
        if( _isActive )
        {
            _isActive = false;
            PlayerPrefs.SetInt( "Audio", 1 );
            if( _player.isPlaying )
            {
                _player.Stop();
            }
            if( _voicePlayer.isPlaying )
            {
                _voicePlayer.Stop();
            }
        }
        else
        {
            _isActive = true;
            PlayerPrefs.SetInt( "Audio", 0 );
        }
    }

    public void PlayMusicByName( string musicName )
    {
        // The clip is assigned even while audio is off, so Update plays it once audio is
        // re-enabled and playMusic is set.
        _player.clip = GetMusicClip( musicName );
        if( _isActive )
        {
            _player.Play();
        }
    }

    public void PlayVoiceByName( string voiceName )
    {
        if( _isActive && playVoice )
        {
            _voicePlayer.PlayOneShot( GetVoiceClip( voiceName ) );
        }
    }

    /// <summary>
    /// 根据名字获取歌曲
    /// </summary>
    AudioClip GetMusicClip( string musicName )
    {
        // Linear search returning the first clip whose name matches, or null when none does.
        for( int i = 0; i < songs.Length; i++ )
        {
            if( songs[i].name == musicName )
            {
                return songs[i];
            }
        }
        return null;
    }
    /// <summary>
    /// 根据名字获取音效
    /// </summary>
    AudioClip GetVoiceClip( string voiceName )
    {
        for( int i = 0; i < voiceClipArray.Length; i++ )
        {
            if( voiceClipArray[i].name == voiceName )
            {
                return voiceClipArray[i];
            }
        }
        return null;
    }

    /// <summary>
    /// 停止播放音乐或者声音
    /// </summary>
    /// <param name="allStop">All stop.</param>
    /// <param name="mType">0 for music, otherwise voice.</param>
    public void StopMusicOrVoice( bool allStop, int mType )
    {
        // Only clears flags; nothing in this class sets playMusic or playVoice back to true.
        if( allStop )
        {
            playMusic = false;
            playVoice = false;
        }
        else
        {
            if( mType == 0 )
            {
                playMusic = false;
            }
            else
            {
                playVoice = false;
            }
        }
    }

    /// <summary>
    /// 播放短暂的特效音效，比如游戏胜利，炸弹爆炸之类的声音
    /// </summary>
    public void PlayEffectVoice( string voiceName,Vector3 pos )
    {
        if( !_isActive || !playVoice )
            return;
        // Spawns the prefab named voiceName from the pool called AudioPool at pos with no
        // rotation.
        PathologicalGames.PoolManager.Pools["AudioPool"].Spawn(voiceName,pos,Quaternion.identity);
    }

}
