/*
 * Plays a looping loading animation built from DOTween tweens on the letter and comma images. Each
 * cycle shrinks the three commas, bounces the letters in turn, then grows the commas back, and the
 * last tween's completion starts the next cycle. CloseLoadingImg shrinks the whole object to zero
 * and then deactivates it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

using DG;
using DG.Tweening;

public class LoadingObj : MonoBehaviour
{
	// 이미지 Rect Transform
	public RectTransform img_L;
	public RectTransform img_O;
	public RectTransform img_A;
	public RectTransform img_D;
	public RectTransform img_I;
	public RectTransform img_N;
	public RectTransform img_G;

	// 스프라이트 또는 텍스트 이미지
	public RectTransform img_comma1;
	public RectTransform img_comma2;
	public RectTransform img_comma3;

	// 초기화
	IEnumerator Start ()
	{
		LoadingAniStart();

		yield return new WaitForSeconds(0.5F);
	}

	// 애니메이션 시작
	void LoadingAniStart()
	{
		// Commas shrink to zero over 0.3s, each one starting 0.1s after the previous one.
		img_comma1.DOScale(new Vector2(0.0F, 0.0F), 0.3F).SetEase(Ease.InBack);
		img_comma2.DOScale(new Vector2(0.0F, 0.0F), 0.3F).SetEase(Ease.InBack).SetDelay(0.1F);
		img_comma3.DOScale(new Vector2(0.0F, 0.0F), 0.3F).SetEase(Ease.InBack).SetDelay(0.2F);

		// Each letter jumps 20 units and lands back on its current position, 0.2s after the letter
		// before it, so G finishes at 1.2+0.5=1.7s.
		img_L.DOJumpAnchorPos(img_L.anchoredPosition, 20.0F, 1, 0.5F);
		img_O.DOJumpAnchorPos(img_O.anchoredPosition, 20.0F, 1, 0.5F).SetDelay(0.2F);
		img_A.DOJumpAnchorPos(img_A.anchoredPosition, 20.0F, 1, 0.5F).SetDelay(0.4F);
		img_D.DOJumpAnchorPos(img_D.anchoredPosition, 20.0F, 1, 0.5F).SetDelay(0.6F);
		img_I.DOJumpAnchorPos(img_I.anchoredPosition, 20.0F, 1, 0.5F).SetDelay(0.8F);
		img_N.DOJumpAnchorPos(img_N.anchoredPosition, 20.0F, 1, 0.5F).SetDelay(1.0F);
		img_G.DOJumpAnchorPos(img_G.anchoredPosition, 20.0F, 1, 0.5F).SetDelay(1.2F);

		img_comma1.DOScale(new Vector2(1.0F, 1.0F), 0.5F).SetEase(Ease.OutBack).SetDelay(1.4F);
		img_comma2.DOScale(new Vector2(1.0F, 1.0F), 0.5F).SetEase(Ease.OutBack).SetDelay(1.6F);
		// This tween ends at 1.8+0.5=2.3s, so one full cycle lasts 2.3 seconds.
		img_comma3.DOScale(new Vector2(1.0F, 1.0F), 0.5F).SetEase(Ease.OutBack).SetDelay(1.8F).
			OnComplete(() => { LoadingAniStart(); });
	}

	// 로딩 끄기
	public void CloseLoadingImg()
	{
		this.gameObject.GetComponent<RectTransform>().DOScale(0.0F, 0.5F).SetEase(Ease.InBack).OnComplete(() => { this.gameObject.SetActive(false); });
	}
}
