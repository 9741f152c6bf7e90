/*
 * Holds one instance of each manager in a singleton and configures the app once: tween capacity,
 * 60 fps, no background running and no screen sleep. It then sizes the camera and initializes the
 * managers. Update passes each frame on to the game manager, and the static GameState is the
 * shared state that all of them read and write.
 */
using UnityEngine;
using DG.Tweening;

public class Global : TSingleton<Global>
{
    public ConfigManager m_ConfigManager = new ConfigManager();
    public SaveManager m_SaveManager = new SaveManager();
    public AudioManager m_AudioManager = new AudioManager();
    public GameManager m_GameManager = new GameManager();
    public SocialAndStats m_SocialAndStats = new SocialAndStats();
    public LangManager m_LangManager = new LangManager();

    public static GAME_STATE GameState { get; set; }

    public AdManager adManager = new AdManager();
    private bool initialized;

    private Global() { }

    public void Init()
    {
        // Makes repeated calls do nothing, so managers are not initialized twice and the start
        // listener is not registered twice.
        if (initialized)
        {
            return;
        }
        initialized = true;
        // 分配足够的空间,防止不够再次分配影响性能
        DOTween.Init().SetCapacity(800, 150);
        // 限制下帧率,这款游戏不需要那么高,耗电
        Application.targetFrameRate = 60;
        // 切换后台后停止一些运行
        Application.runInBackground = false;
        // 禁止黑屏
        Screen.sleepTimeout = SleepTimeout.NeverSleep;

        AdjustCamera();

        m_GameManager.Init();
        m_AudioManager.Init();
        m_LangManager.Init();
        adManager.Init();

        m_SocialAndStats.OnFirstEvent("First_open");
    }
    public void Update()
    {
        m_GameManager.Update();
    }

    private void Test()
    {
        TestManager testManager = new TestManager();
    }

    /// <summary>
    /// Keeps the view width fixed by scaling the height; for example, a 1080x2340 screen gives 9.6
    /// × (2.1667 / 1.7778) = 11.7.
    /// </summary>
    private void AdjustCamera()
    {
        //16:9 摄像机尺寸默认为9.6
        Camera.main.orthographicSize = 9.6f * ((Screen.height * 1f / Screen.width) / (16f / 9f));
    }

}
