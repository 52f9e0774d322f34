/*
 * Pages through tutorialPages while the Tutorial state is shown. Each enable restarts at the first
 * page. Next advances, and past the last page it exits like Skip; exiting moves to InGame only
 * from the Tutorial state.
 */
using UnityEngine.UI;
using System.Collections.Generic;
using UnityEngine;

public class TutorialView : ViewBase
{
	[SerializeField]
	private Button nextButton;

	[SerializeField]
	private Button skipButton;

	[SerializeField]
	private Text tutorialDescription;

	[SerializeField]
	private Text pageCount;

	[SerializeField]
	private Image tutorialImage;

	[SerializeField]
	private List<TutorialPage> tutorialPages;

	private int pageIndex = 0;

	protected override void Start()
	{
		base.Start();

		nextButton.onClick.AddListener(OnNextButton);
		skipButton.onClick.AddListener(OnSkipButton);
	}

	protected override void OnExit()
	{
		// The state check makes repeated exits do nothing once the state has moved on.
		if (logic.activeState == GameState.Tutorial)
		{
			logic.ChangeState(GameState.InGame);
		}
	}

	protected override void OnEnable()
	{
		base.OnEnable();

		pageIndex = 0;

		SetTutorialPage(pageIndex);
	}

	private void OnNextButton()
	{
		pageIndex++;

		if (tutorialPages.Count > pageIndex)
			SetTutorialPage(pageIndex);
		else
			OnExit();
	}

	private void OnSkipButton()
	{
		OnExit();
	}

	private void SetTutorialPage(int index)
	{
		tutorialImage.sprite = tutorialPages[index].tutorialSprite;
		// Example: index 0 of 4 pages shows "1 / 4", and only that page's text object stays
		// active.
		pageCount.text = (index + 1) + " / " + tutorialPages.Count;

		for (int i = 0; i < tutorialPages.Count; ++i)
		{
			if (index == i)
				tutorialPages[i].textsObject.SetActive(true);
			else
				tutorialPages[i].textsObject.SetActive(false);
		}
	}
}
