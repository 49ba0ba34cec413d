public class CompletedLevelScript : UnityEngine.MonoBehaviour
{
	private LaunchController m_LaunchController;

	private UIManager m_UIManager;

	public UnityEngine.GameObject m_LevelSelectCanvas;

	private void Start()
	{
		m_LaunchController = Locator.Get<LaunchController>();
		m_UIManager = Locator.Get<UIManager>();
	}

	public void TryAgain()
	{
		// timeScale carries over between scenes, so a paused end screen must restore it before
		// reloading.
		UnityEngine.Time.timeScale = 1f;
		SceneManagement.Load(SceneManagement.Index);
	}

	public void NextLevel()
	{
		UnityEngine.Time.timeScale = 1f;
		if (!m_UIManager)
		{
			m_UIManager = Locator.Get<UIManager>();
		}
		if (!m_UIManager)
		{
			return;
		}
		// With levelCount 5, a LevelIndex of 4 gives 5 < 6, which hides this panel and shows the
		// level select canvas, while a LevelIndex of 5 gives 6 and loads the menu.
		int nextLevel = SceneManagement.LevelIndex + 1;
		if (nextLevel < m_LaunchController.levelCount + 1)
		{
			gameObject.SetActive(false);
			m_LevelSelectCanvas.SetActive(true);
			return;
		}
		SceneManagement.Load("Menu");
	}

	public void GameTrailer()
	{
		AdCentral.ShowAd("Ad4Trailers");
	}
}
