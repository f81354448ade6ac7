/*
 * Shrinks a rectangular hole in a full-screen mask material onto a target UI rect, then fades in a
 * frame around it. SetTarget measures the target in UICanvas local space, writes its centre to the
 * material's _Center and starts the hole's half-sizes at the farthest canvas-corner distance.
 * Update then eases _SliderX and _SliderY toward the target's half-width and half-height with
 * SmoothDamp over about 0.5 seconds, and reports completion to GuidePanel.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class RectGuidanceController : MonoBehaviour
{
    private Vector3[] _corners = new Vector3[4];            //四个顶点
    private Canvas canvas;                                  //父Canvas
    public RectTransform target;                            //目标Transform
    private Vector4 _center;                                //Image中心点
    private float _targetOffsetX;                           //目标x偏移量
    private float _targetOffsetY;                           //目标Y偏移量
    private Material _material;                             //ImageMaterial
    private float _currentOffsetX;                          //当前X偏移量
    private float _currentOffsetY;                          //当前Y偏移量
    private GuidanceEventPenetrate _eventPenetrate;         //处理点击穿透脚本
    private float _shrinkTime = 0.5f;                       //收缩所需要的时间
    public bool isSetMaskOffsetDone;                        //遮罩收缩是否完成

    public Image rectEffect;                        //方框动效

    private float _shrinkVelocityX = 0f;
    private float _shrinkVelocityY = 0f;
    private Vector2 WorldToCanvasPos(Canvas canvas, Vector3 world)
    {
        // The world point is passed in as the screen point, with the camera taken from the canvas
        // object; a null camera makes the utility treat the canvas as screen-space overlay.
        RectTransformUtility.ScreenPointToLocalPointInRectangle(canvas.transform as RectTransform, world, canvas.GetComponent<Camera>(), out var localPos);
        return localPos;
    }

    /// <summary>
    /// 设置指引位置
    /// </summary>
    /// <param name="target"></param>
    public void SetTarget(RectTransform target)
    {
        this.target = target;
        RefreshMask();
    }

    /// <summary>
    /// 隐藏遮罩效果
    /// </summary>
    public void HideMaskEffect()
    {
        if (rectEffect == null)
        {
            return;
        }
        rectEffect.DOKill(); //杀死之前的动作

        // Alpha goes to 0 so the next ShowMaskEffect fades in from transparent.
        rectEffect.GetComponent<Image>().color = new Color(1, 1, 1, 0);
        rectEffect.gameObject.SetActive(false);
    }

    /// <summary>
    ///显示遮罩效果
    /// </summary>
    public void ShowMaskEffect()
    {
        if (rectEffect == null)
        {
            return;
        }

        rectEffect.transform.localPosition = _center;

        // The frame exceeds the hole by 11 units per side: a 100x40 target gives half-sizes 50 and
        // 20 and a 122x62 frame.
        rectEffect.transform.GetComponent<RectTransform>().sizeDelta = new Vector2(_targetOffsetX * 2 + 22, _targetOffsetY * 2 + 22);
        rectEffect.gameObject.SetActive(true);
        rectEffect.GetComponent<Image>().DOFade(1, 1);
    }



    /// <summary>
    /// 刷新指引
    /// </summary>
    private void RefreshMask()
    {
        isSetMaskOffsetDone = false;
        canvas = GameObject.Find("UICanvas").GetComponent<Canvas>();

        target.GetWorldCorners(_corners);
        // GetWorldCorners fills bottom-left, top-left, top-right, bottom-right, so corners 0 to 3
        // span the width and 0 to 1 the height; halving these gives the final half-sizes.
        _targetOffsetX = Vector2.Distance(WorldToCanvasPos(canvas, _corners[0]),
            WorldToCanvasPos(canvas, _corners[3])) / 2;
        _targetOffsetY = Vector2.Distance(WorldToCanvasPos(canvas, _corners[0]),
            WorldToCanvasPos(canvas, _corners[1])) / 2;
        var x = _corners[0].x + (_corners[3].x - _corners[0].x) / 2;
        var y = _corners[0].y + (_corners[1].y - _corners[0].y) / 2;
        var canvasWorldPos = new Vector3(x, y, 0);
        var canvasPos = WorldToCanvasPos(canvas, canvasWorldPos);

        _center = canvasPos;
        var center = new Vector4(canvasPos.x, canvasPos.y, 0, 0);

        //Image 材质设置
        _material = GetComponent<Image>().material;
        _material.SetVector("_Center", center);

        var canvasRectTransform = canvas.transform as RectTransform;
        if (canvasRectTransform != null)
        {
            // The corner array is reused for the canvas; even indices (bottom-left, top-right) set
            // X and odd ones set Y to the largest distance from the target centre, so the hole
            // starts at least as large as the canvas.
            canvasRectTransform.GetWorldCorners(_corners);
            for (int i = 0; i < _corners.Length; i++)
            {
                if (i % 2 == 0)
                {
                    _currentOffsetX
                        = Mathf.Max(Vector3.Distance(WorldToCanvasPos(canvas, _corners[i]), canvasPos),
                            _currentOffsetX);
                }
                else
                {
                    _currentOffsetY
                        = Mathf.Max(Vector3.Distance(WorldToCanvasPos(canvas, _corners[i]), canvasPos),
                            _currentOffsetY);
                }
            }
        }

        _material.SetFloat("_SliderX", _currentOffsetX);
        _material.SetFloat("_SliderY", _currentOffsetY);
    }

    private void Update()
    {
        var newOffsetX = Mathf.SmoothDamp(_currentOffsetX, _targetOffsetX, ref _shrinkVelocityX, _shrinkTime);
        var newOffsetY = Mathf.SmoothDamp(_currentOffsetY, _targetOffsetY, ref _shrinkVelocityY, _shrinkTime);
        var shrinkStopX = Mathf.Approximately(newOffsetX, _currentOffsetX);
        var shrinkStopY = Mathf.Approximately(newOffsetY, _currentOffsetY);
        // From then on ShowMaskEffect runs every frame while both offsets stay within 5 units of
        // the target, placing the frame again and calling DOFade again.
        if (Mathf.Abs(_currentOffsetX - _targetOffsetX) < 5 &&
            Mathf.Abs(_currentOffsetY - _targetOffsetY) < 5)
        {
            ShowMaskEffect();
        }

        if (!shrinkStopX)
        {
            _currentOffsetX = newOffsetX;
            _material.SetFloat("_SliderX", _currentOffsetX);
        }
        if (!shrinkStopY)
        {
            _currentOffsetY = newOffsetY;
            _material.SetFloat("_SliderY", _currentOffsetY);
        }

        // isSetMaskOffsetDone is cleared only in RefreshMask, so GuidePanel is told of completion
        // once per SetTarget call.
        if (shrinkStopX && shrinkStopY && !isSetMaskOffsetDone)
        {
            isSetMaskOffsetDone = true;
            GuidePanel.Instance.SetMaskOffsetDone();
        }
    }
}
