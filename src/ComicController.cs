public partial class ComicController : UnityEngine.MonoBehaviour
{
	private UIManager m_UIManager;

	private UnityEngine.Animator m_Animator;

	public float m_TimeBetweenSlides;

	public UnityEngine.AudioSource m_Music;

	public string[] texts;

	public UnityEngine.GameObject[] m_Comics;

	public UnityEngine.GameObject[] m_ComicImages;

	public void OnEnable()
	{
		if (!m_UIManager)
		{
			m_UIManager = Locator.Get<UIManager>();
		}
		// Every comic image is hidden before the comics coroutine starts, so the sequence begins
		// with none shown.
		for (int i = 0; i < m_ComicImages.Length; i++)
		{
			m_ComicImages[i].SetActive(false);
		}
		StartCoroutine(StartComics());
		m_Music.Play();
		m_Animator = GetComponent<UnityEngine.Animator>();
		for (int i = 0; i < m_Comics.Length; i++)
		{
			// texts is matched to m_Comics by position, so it needs at least as many entries as
			// m_Comics; extra entries are ignored.
			m_Comics[i].GetComponentInChildren<UnityEngine.UI.Text>().text = texts[i];
		}
	}

	public void changeLevel()
	{
		// Deactivating this object also stops the coroutine started in OnEnable.
		gameObject.SetActive(false);
		for (int i = 0; i < m_ComicImages.Length; i++)
		{
			foreach (UnityEngine.Transform child in m_ComicImages[i].transform)
			{
				child.gameObject.SetActive(false);
			}
		}
		// With no UIManager found, the panel closes but no level loads.
		if (m_UIManager)
		{
			m_UIManager.Loader.LoadAsync("Level1");
		}
	}
}
