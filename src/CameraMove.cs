/*
 * Drives a touch-controlled orbit viewer on the object this component is attached to. One-finger
 * drags spin it about its local Y axis or slide it vertically, two-finger pinches move it along
 * world Z, and an optional idle spin runs each frame. Start records the starting pose and loads
 * named poses from posTxt; switchCamera later tweens to those poses and resetMode returns to the
 * starting pose. ScaleRate, the ratio of CurrentDistance to the starting distance from target,
 * gates vertical sliding and the drift back toward the start when zooming out. AroundByMouseInput
 * mirrors the touch logic for mouse and scroll wheel.
 */
using UnityEngine;
using Assets.script;
using DG.Tweening;
using System.Collections.Generic;

[System.Serializable]
public struct MouseSettings {
    /// <summary>
    /// The default in CameraMove uses button 0, the primary button, and 10 for both sensitivities.
    /// </summary>
    public int mouseButtonID;                   // 识别哪个鼠标键
    public float pointerSensitivity;            // 指针/鼠标灵敏度
    public float wheelSensitivity;              // 滚轮灵敏度

    public MouseSettings(int mouseButtonID, float pointerSensitivity, float wheelSensitivity) {
        this.mouseButtonID = mouseButtonID;
        this.pointerSensitivity = pointerSensitivity;
        this.wheelSensitivity = wheelSensitivity;
    }
}

[System.Serializable]
public struct Range {
    public float min;
    public float max;

    public Range(float min, float max) {
        this.min = min;
        this.max = max;
    }

    /// <summary>
    /// Inclusive clamp: with Range(1, 7.8), 0.5 gives 1, 9 gives 7.8, and 3 stays 3.
    /// </summary>
    public float Clamp(float value) {
        if (value <= min) {
            return min;
        }
        if (value >= max) {
            return max;
        }
        return value;
    }
}

public class CameraMove : MonoBehaviour {

    public bool canRotation_X = true;                       // 局部绕物体的相机绕X轴旋转的可能性
    public bool canTranslation_Y = true;                    // 局部绕物体的相机绕Y轴上下移动的可能性
    public bool canScale = false;

    /// <summary>
    /// Starts at 1 and drops below 1 as the view moves in; vertical sliding is allowed only while
    /// it is under 0.95.
    /// </summary>
    private float ScaleRate = 1.0f;                         // 当前比例为起始距离比例的比率
    public TextAsset posTxt;                                     // 初始化从json字符串获取相机的各种参数 
    public float movespeed = 0.5f;                          // 小于1的减速，大于1的增速
    public float scaleSpeed = 0.01f;                      // 小于0.05的减速，大于0.05的增速

    /// <summary>
    /// Filled in Start and keyed by widgetName; switchCamera looks names up here.
    /// </summary>
    private Dictionary<string, WidgetValue> cameras = new Dictionary<string, WidgetValue>();


    public MouseSettings mouseSettings = new MouseSettings(0, 10f, 10f);

    public Range angleRange = new Range(-90, 90);           // 仰角的范围（如限制不能低于地面或高于90度）

    /// <summary>
    /// Clamps the new Z coordinate during pinch and wheel zoom.
    /// </summary>
    public Range distanceRange = new Range(1, 7.8f);        // 缩放的距离范围

    /// <summary>
    /// Compared with world Y before each vertical slide.
    /// </summary>
    public Range translationRange = new Range(-1, 1);       // 相机Y轴平移的范围

    [Range(1, 10)]
    public float damper = 6;

    public Transform target;                                // 相机看向的目标对象

    private float originalDistance;                         // 被围绕物体到初始位置的距离

    public float CurrentDistance { get; protected set; }    // 当前相机到被环绕物的距离

    private Touch oldTouch1;                                // 上次触摸点1(手指1)
    private Touch oldTouch2;                                // 上次触摸点2(手指2)

    private Vector2 oldPosition1;
    private Vector2 oldPosition2;

    protected virtual void Start()
    {
        Debug.Log("Unity:脚本加载完成");
        // target must be assigned before Start runs, because this distance is the base for every
        // ScaleRate.
        originalDistance = CurrentDistance = Vector3.Distance(transform.position, target.position);
        orPos = transform.position;
        orRotation = transform.rotation;
        orScale = transform.localScale;

        // posTxt must be assigned and must hold a Basejson object; a duplicate widgetName makes
        // Dictionary.Add throw and stops the loop.
        List<WidgetValue> data = Helper.DesJson(posTxt.text).data;
        if (data != null) {
            for (int i = 0, length = data.Count; i < length; i++) {
                cameras.Add(data[i].widgetName, data[i]);
            }
        }
    }

    protected virtual void LateUpdate()
    {

        // Movement runs before the tap check; LateUpdate runs after every Update call in the
        // frame.
        AroundByMobileInput();
        handClick();
    }

    private bool m_IsSingleFinger = true;

    private void handClick() {
        // A single touch that ends with zero movement in its last frame counts as a tap. On an
        // object named Model, that tap is passed to AndroidCall as ClickHide.
        if (Input.touchCount == 1) {
            if (Input.GetTouch(0).phase == TouchPhase.Ended) {
                if (Input.GetTouch(0).deltaPosition.x == 0) {
                    if (Input.GetTouch(0).deltaPosition.y == 0) {
                        if (transform.name == "Model") {
                            AndroidCall.Instance.CallAndroid("ClickHide", new string[] { string.Empty });
                        }
                    }
                }
            }
        }
    }

    protected void AroundByMobileInput() {
        if (Input.touchCount == 1) {
            if (Input.GetTouch(0).phase == TouchPhase.Moved) {
                Vector2 deltaPos = Input.GetTouch(0).deltaPosition;
                float posX = deltaPos.x;
                float posY = deltaPos.y;
                // The larger axis of the drag wins, so a diagonal drag either slides or rotates,
                // never both.
                if (Mathf.Abs(posY) > Mathf.Abs(posX)) {
                    if (ScaleRate < 0.95f) {
                        // For example, a 40-pixel upward drag gives 0.02 units. The move is
                        // skipped if it would cross translationRange, and Translate moves along
                        // local Y.
                        float updown = posY * 0.0005f;
                        if (updown < 0) {
                            if (transform.position.y + updown > translationRange.min) {
                                transform.Translate(0, updown, 0);
                            }
                        } else {
                            if (transform.position.y + updown < translationRange.max) {
                                transform.Translate(0, updown, 0);
                            }
                        }
                        // An accepted slide stops the idle spin.
                        aotuRotated = false;
                    }

                } else {
                    aotuRotated = false;
                    // Rotation is about local Y; for example, posX 20 with movespeed 0.5 turns -10
                    // degrees.
                    transform.Rotate(0, -posX * movespeed, 0);
                }
            }
        }

        if (Input.touchCount > 1) {
            Touch newTouch1 = Input.GetTouch(0);
            Touch newTouch2 = Input.GetTouch(1);  //这一帧的触摸点位置

            // When a second finger lands, both touches become the baseline and nothing moves. This
            // way the first pinch frame compares against real positions rather than stale ones.
            if (newTouch2.phase == TouchPhase.Began) {
                oldTouch2 = newTouch2;
                oldTouch1 = newTouch1;
                return;
            }

            if (Input.GetTouch(0).phase == TouchPhase.Moved || Input.GetTouch(1).phase == TouchPhase.Moved) {
                float oldDistance = Vector2.Distance(oldTouch1.position, oldTouch2.position);  // 上一帧的差距
                float newDistance = Vector2.Distance(newTouch1.position, newTouch2.position);  // 这一帧的差距
                // For example, fingers spreading from 200 to 300 pixels with scaleSpeed 0.01 give
                // an offset of 1, so Z drops by 1 before clamping.
                float offset = (newDistance - oldDistance) * scaleSpeed;   // 当前帧与上一帧的距离，正数为放大，需要趋近相机；负数为缩小，需要后退相机
                // The clamped value becomes both the new world Z and CurrentDistance, so zoom
                // treats the view as running along Z.
                CurrentDistance = distanceRange.Clamp(transform.position.z - offset);
                if (offset > 0) {
                    ScaleRate = CurrentDistance / originalDistance;
                    Vector3 curPos = new Vector3(transform.position.x, transform.position.y, CurrentDistance);
                    transform.position = curPos;
                    aotuRotated = false;
                } else if (offset < 0) {
                    // 切换到关于最前面的模型保持不动的位置
                    ScaleRate = CurrentDistance / originalDistance;
                    float[] newPos = new float[2] {
                        transform.position.x,
                        transform.position.y
                    };
                    // Only zoom-out frames above 0.7 call cutDown, and cutDown itself acts only
                    // above 0.8, so between 0.7 and 0.8 X and Y stay put.
                    if (ScaleRate > 0.7f) {
                        newPos = cutDown(newPos);
                    }
                    Vector3 curPos = new Vector3(newPos[0], newPos[1], CurrentDistance);
                    transform.position = curPos;
                    aotuRotated = false;
                }
                offset = 0;
                // Baselines update only on frames where a finger moved.
                oldTouch1 = newTouch1;
                oldTouch2 = newTouch2;
            }
        }

        if (aotuRotated) {
            // Turns 35 degrees per second about local Y, scaled by frame time so speed does not
            // depend on frame rate.
            transform.Rotate(0, 35.0f * Time.deltaTime, 0, Space.Self);
        }
    }

    private float[] cutDown(float[] pos) {
        // Moves X and Y 10% of the way back to the starting position per call, editing the array
        // in place. For example, x 1 with start 0 becomes 0.9, so repeated zoom-out frames ease
        // the view back to centre.
        if (ScaleRate > 0.8) {
            pos[0] = Mathf.Lerp(pos[0], orPos.x, 0.1f);
            pos[1] = Mathf.Lerp(pos[1], orPos.y, 0.1f);
        }
        return pos;
    }


    private bool aotuRotated = false;//1:auto 0:不自动

    /// <summary>
    /// 设置是否自动旋转
    /// </summary>
    /// <param name="isAotu"></param>
    public void shouldAotuRotate(string isAotu) {
        // Only exactly "1" turns the spin on; null or any other string turns it off.
        if (string.Equals(isAotu, "1")) {
            aotuRotated = true;
        } else {
            aotuRotated = false;
        }

    }
    /// <summary>
    /// Captured once in Start and used by cutDown and resetMode.
    /// </summary>
    private Vector3 orPos;//最初状态
    private Quaternion orRotation;
    private Vector3 orScale;

    protected void AroundByMouseInput() {
        // Uses the same slide and rotate rules as the one-finger touch path, but never stops the
        // idle spin.
        if (Input.GetMouseButton(mouseSettings.mouseButtonID)) {
            float posX = Input.GetAxis("Mouse X") * mouseSettings.pointerSensitivity;
            float posY = Input.GetAxis("Mouse Y") * mouseSettings.pointerSensitivity;
            if (Mathf.Abs(posY) > Mathf.Abs(posX)) {
                if (ScaleRate < 0.95f) {
                    float updown = posY * 0.0005f;
                    if (updown < 0) {
                        if (transform.position.y + updown > translationRange.min) {
                            transform.Translate(0, updown, 0);
                        }
                    } else {
                        if (transform.position.y + updown < translationRange.max) {
                            transform.Translate(0, updown, 0);
                        }
                    }
                }
            } else {
                transform.Rotate(0, -posX * movespeed, 0);
            }
        }

        // Wheel zoom is gated by canScale; the touch pinch is not.
        if (canScale) {
            float offset = Input.GetAxis("Mouse ScrollWheel") * mouseSettings.wheelSensitivity * scaleSpeed;
            CurrentDistance = distanceRange.Clamp(transform.position.z - offset);
            if (offset > 0) {
                ScaleRate = CurrentDistance / originalDistance;
                Vector3 curPos = new Vector3(transform.position.x, transform.position.y, CurrentDistance);
                transform.position = curPos;
                offset = 0;
            } else if (offset < 0) {
                // 切换到关于最前面的模型保持不动的位置
                ScaleRate = CurrentDistance / originalDistance;
                float[] newPos = new float[2] {
                    transform.position.x,
                    transform.position.y
                };
                // Here the threshold matches cutDown's own 0.8, so every zoom-out step above 0.8
                // drifts back.
                if (ScaleRate > 0.8f) {
                    newPos = cutDown(newPos);
                }
                Vector3 curPos = new Vector3(newPos[0], newPos[1], CurrentDistance);
                transform.position = curPos;
                offset = 0;
            }
        }
    }


    /// <summary>
    /// 执行切换相机动画
    /// </summary>
    public void switchCamera(string cameraname) {
        if (cameraname == null || cameraname.Equals(string.Empty)) {
            return;
        }
        // The sequence targets the transform, so transform.DOKill in resetMode stops it.
        var  seq = DG.Tweening.DOTween.Sequence().SetTarget(transform);
        WidgetValue currentCamera = null;
        bool contains= cameras.TryGetValue(cameraname, out currentCamera);
        if (contains) {
            Vector3 newPos = new Vector3(currentCamera.move_x, currentCamera.move_y, currentCamera.move_z);
    // The move tween also targets the transform and runs alongside the sequence with its own
    // duration, so resetMode kills it the same way.
    transform.DOMove(newPos, currentCamera.move_time);
            seq.Join(transform.DORotate(new Vector3(currentCamera.rotate_x, currentCamera.rotate_y, currentCamera.rotate_z),
                     currentCamera.rotate_time));
            seq.Join(transform.DOScale(new Vector3(currentCamera.scale_x, currentCamera.scale_y, currentCamera.scale_z),
                     currentCamera.scale_time));



            // Distance and ScaleRate are set at once from the destination, not after the tween
            // ends, so input during the tween already uses them.
            CurrentDistance = Vector3.Distance(newPos, target.position);

            ScaleRate = CurrentDistance / originalDistance;
        } else {
            Debug.Log("CameraMove 不包含当前Key值");
        }
    }

    /// <summary>
    /// atOnce must not be null. Running switchCamera or resetMode tweens are killed first. "1"
    /// jumps back at once and restores the start rotation and scale. Any other value glides there
    /// and to the start scale in 1.2 s and turns it to (0, 180, 0).
    /// </summary>
    public void resetMode(string atOnce) {
        transform.DOKill();
        if (!atOnce.Equals("1")) {
            var seq = DG.Tweening.DOTween.Sequence().SetTarget(transform);

            Vector3 newPos = orPos;
            transform.DOMove(newPos, 1.2f);
            seq.Join(transform.DORotate(new Vector3(0, 180f, 0), 1.2f));
            seq.Join(transform.DOScale(orScale, 1.2f));


            // CurrentDistance is taken from the destination straight away, as in switchCamera.
            CurrentDistance = Vector3.Distance(newPos, target.position);

            ScaleRate = CurrentDistance / originalDistance;
        } else {
            transform.position = orPos;
            transform.rotation = orRotation;
            transform.localScale = orScale;
            // The jump branch sets ScaleRate to 1 directly and leaves CurrentDistance at its
            // previous value.
            ScaleRate = 1;
        }
    }
}
