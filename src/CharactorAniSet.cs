using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

using DG;
using DG.Tweening;

#if UNITY_IOS || UNITY_IPHONE
using UnityEngine.iOS;
using System.Collections.Generic;
#endif

public class CharactorAniSet : MonoBehaviour
{
	// 전체 세팅
	public GameObject[] aniSet;                 // 애니메이션 세팅 배열 (1 : 흔들리기, 2 : 팔뚝질, 3 : 스프라이트 애니메이션 + 터치 액션
	public Image aniSet3Img;
	public Sprite[] aniSet3SprSet;

	// 현재 애니메이션 세팅 번호
	public int myCurAniNum;

	private Coroutine Ani3PlayRoutine;


	// 초기화
	void Start()
	{
		myCurAniNum = UnityEngine.Random.Range(0, aniSet.Length);

		for (int i = 0; i < aniSet.Length; i++)
		{
			if (i != myCurAniNum)
			{
				aniSet[i].SetActive(false);
			}

			else
			{
				aniSet[i].SetActive(true);
			}
		}

		// 애니메이션 호출
		if (myCurAniNum == 2)
		{
			this.Ani3PlayRoutine = StartCoroutine(AniSet3Start());
		}
	}

	// 애니메이션 번호 바꾸기 (책 누르면)
	public void AniChange()
	{
		if (this.myCurAniNum == 2)
		{
			this.myCurAniNum = 0;
		}

		else
		{
			this.myCurAniNum++;
		}

		// 3번 애니메이션 코루틴 강제 분지
		if (this.Ani3PlayRoutine != null)
		{
			StopCoroutine(Ani3PlayRoutine);
			this.Ani3PlayRoutine = null;
		}

		// (1 : 흔들리기, 2 : 팔뚝질, 3 : 스프라이트 애니메이션 + 터치 액션
		for (int i = 0; i < aniSet.Length; i++)
		{
			if (i != myCurAniNum)
			{
				aniSet[i].SetActive(false);
			}

			else
			{
				aniSet[i].SetActive(true);
			}
		}

		// 애니메이션 호출
		if (myCurAniNum == 2)
		{
			this.Ani3PlayRoutine = StartCoroutine(AniSet3Start());
		}
	}

	// 3번 애니메이션 재생
	IEnumerator AniSet3Start()
	{
		// 3번 애니메이션 시작
		int frame = 0;
		while (frame < aniSet3SprSet.Length)
		{
			aniSet3Img.sprite = aniSet3SprSet[frame];
			yield return new WaitForSeconds(0.2F);

			frame++;
		}

		// 3번 애니메이션 적용 (기본 모션)
		Ani3PlayRoutine = StartCoroutine(AniSet3Loop());
	}

	// 3번 애니메이션 기본
	IEnumerator AniSet3Loop()
	{
		int frame = 25;
		while (frame < aniSet3SprSet.Length)
		{
			aniSet3Img.sprite = aniSet3SprSet[frame];
			yield return new WaitForSeconds(0.2F);

			frame++;
		}

		// 3번 애니메이션 적용 (기본 모션)
		Ani3PlayRoutine = StartCoroutine(AniSet3Loop());
	}
}
