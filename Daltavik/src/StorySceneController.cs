/*
 * Plays a scripted story scene. Start loads a text asset from Resources/Story, using
 * GameDataManager.storyFile when it is set and filePath otherwise, and Next walks its lines. The
 * first line lists sprites to cache, the second is skipped, and each later line is a
 * comma-separated command whose columns ScriptIndex locates. Image commands fade or tint through
 * Action and call Next again when they finish, so they chain without input. A text command waits
 * for OnTextNext, which also cuts a running animation short.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UniRx;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Daltavik.Story;

/// <summary>
/// ストーリー用のシーンのコントローラです
/// </summary>
public class StorySceneController : MonoBehaviour
{
    /// <summary>
    /// ストーリーファイルのパス
    /// </summary>
    public string filePath;
    /// <summary>
    /// 背景のオブジェクト
    /// </summary>
    public Image background;
    /// <summary>
    /// 左キャラのオブジェクト
    /// </summary>
    public Image left;
    /// <summary>
    /// 右キャラのオブジェクト
    /// </summary>
    public Image right;
    /// <summary>
    /// Index 0 is the message box image and index 1 the name box image, as Next uses them, and
    /// TextImageBoth drives every entry.
    /// </summary>
    public List<Image> textImageList;
    /// <summary>
    /// テキストの名前のテキスト
    /// </summary>
    public Text nameText;
    /// <summary>
    /// テキストのメッセージのテキスト
    /// </summary>
    public Text messageText;
    /// <summary>
    /// Toggled on and off while a text line waits for input.
    /// </summary>
    public GameObject arrow;

    /// <summary>
    /// lines holds the script split on '\n' and index is the next line Next reads; arrowDisposable
    /// is the arrow's blink timer and disposable the running image animation.
    /// </summary>
    private string[] lines;
    private int index;
    private System.IDisposable arrowDisposable;
    private System.IDisposable disposable;

    /// <summary>
    /// キャッシュするマップ(画像一枚毎)
    /// </summary>
    private Dictionary<string, Sprite> resMap = new Dictionary<string, Sprite>();

    /// <summary>
    /// テキストの待機時間
    /// </summary>
    public float waitTime = 0.2f;
    /// <summary>
    /// Set during StartWait's delay so that extra taps in that window are ignored.
    /// </summary>
    private bool IsWait = false;

    /// <summary>
    /// False until the first BGM command runs, and then passed to PlayBGM for every later one.
    /// </summary>
    private bool hasStartBgm = false;

    void Start()
    {
        string fp = string.Empty;
        var gdm = GameObject.FindObjectOfType<GameDataManager>();
        // A non-empty storyFile on GameDataManager takes precedence over the inspector's filePath.
        if (gdm != null && !string.IsNullOrEmpty(gdm.storyFile))
        {
            fp = gdm.storyFile;
        }
        else {
            fp = filePath;
        }
        TextAsset textAsset = Resources.Load("Story/" + fp) as TextAsset;
        lines = textAsset.text.Split('\n');
        Next();
    }

    /// <summary>
    /// 次の行へ進みます
    /// </summary>
    void Next()
    {
        var line = lines[index];
        List<string> datas = line.Split(',').ToList();
        if (index == 0)
        {
            index++;

            //写真をキャッシュしに行く
            datas.ForEach(spriteName =>
            {
                // Empty names and repeats are skipped, so a name listed twice is loaded once, and
                // the keys are trimmed, so " a" and "a" match.
                if (!string.IsNullOrEmpty(spriteName) && !resMap.ContainsKey(spriteName.Trim()))
                {
                    var res = Resources.Load<Sprite>("Textures/Story/" + spriteName.Trim());
                    resMap.Add(spriteName.Trim(), res);
                }
            });
            Next();
        }
        else if (index == 1)
        {
            //カードシーンでしか使用しない立ち絵
            index++;
            Next();
        }
        else
        {
            index++;
            // Target is parsed first, and Finish returns before the other columns are read, but
            // every other command, UpdateText and BGM included, also parses an ActionType.
            Target target = (Target)int.Parse(datas[ScriptIndex.Target.ToInt()]);
            if (target == Target.Finish)
            {
                OnSkip();
                return;
            }
            string res = datas[ScriptIndex.Image.ToInt()];
            ActionType type = (ActionType)int.Parse(datas[ScriptIndex.ActionType.ToInt()]);
            switch (target)
            {
                case Target.Background:
                    Action(background, res, type, float.Parse(datas[ScriptIndex.Time.ToInt()]));
                    break;
                case Target.Left:
                    Action(left, res, type, float.Parse(datas[ScriptIndex.Time.ToInt()]));
                    break;
                case Target.Right:
                    Action(right, res, type, float.Parse(datas[ScriptIndex.Time.ToInt()]));
                    break;
                case Target.TextImageBoth:
                    Action(textImageList, res, type, float.Parse(datas[ScriptIndex.Time.ToInt()]));
                    break;
                // UpdateText is the only case that neither animates nor calls Next, so the script
                // pauses here until OnTextNext.
                case Target.UpdateText:
                    ShowText(datas[ScriptIndex.Name.ToInt()], datas[ScriptIndex.Text.ToInt()]);
                    break;
                case Target.TextNameImage:
                    Action(textImageList[1], res, type, float.Parse(datas[ScriptIndex.Time.ToInt()]));
                    break;
                case Target.TextMessageImage:
                    Action(textImageList[0], res, type, float.Parse(datas[ScriptIndex.Time.ToInt()]));
                    break;
                // BGM starts the track named in the BGM column and goes on at once without
                // waiting.
                case Target.BGM:
                    int bgm = int.Parse(datas[ScriptIndex.BGM.ToInt()]);
                    SoundManager.instance.PlayBGM((BGMData)bgm, hasStartBgm, true);
                    hasStartBgm = true;
                    Next();
                    break;
                // Any other Target value leaves for the Title scene.
                default:
                    SceneManager.LoadScene("Title");
                    break;
            }
        }
    }

    /// <summary>
    /// 画像を動かす
    /// </summary>
    /// <param name="image">Image.</param>
    /// <param name="res">Resourcesフォルダ内のリソースの名前</param>
    /// <param name="type">Type.</param>
    /// <param name="end">End.</param>
    void Action(Image image, string res, ActionType type, float end)
    {
        List<Image> list = new List<Image>();
        list.Add(image);
        Action(list, res, type, end);
    }

    /// <summary>
    /// 画像を動かす
    /// </summary>
    /// <param name="image">Image.</param>
    /// <param name="res">Resourcesフォルダ内のリソースの名前</param>
    /// <param name="type">Type.</param>
    /// <param name="end">End.</param>
    void Action(IList<Image> image, string res, ActionType type, float end)
    {
        float time = 0;
        // Cancels any animation still held, so that only one writes colors at a time.
        if (disposable != null)
        {
            disposable.Dispose();
            disposable = null;
        }

        // Each image's current alpha is recorded so that Show and Hide fade from where it is now.
        float[] startAlpha = new float[image.Count];
        for (int i = 0; i < image.Count; i++)
        {
            startAlpha[i] = image[i].color.a;
        }
        Color c = image[0].color;
        if (!string.IsNullOrEmpty(res))
        {
            image.ToList().ForEach(a => { a.sprite = resMap[res]; });
        }

        // Show and Hide move alpha toward 1 or 0 over end seconds, and when they finish every
        // image gets image[0]'s earlier RGB with alpha 1 or 0.
        if (type == ActionType.Show)
        {
            System.Action onComplete = () =>
            {
                c.a = 1;
                image.ToList().ForEach(a => a.color = c);
                Next();
            };
            // A zero duration applies the end state and goes on at once, so several instant
            // commands run in one call chain.
            if (end == 0)
            {
                onComplete();
                return;
            }
            // EveryUpdate ticks until the elapsed time reaches end, and Finally then runs
            // onComplete whether the stream completes or StartWait disposes it.
            this.disposable = Observable.EveryUpdate().TakeWhile(_ => time < end).Finally(onComplete)
            .Subscribe(v => {
                time += Time.deltaTime;
                image.Select((value, i) => new { value, i })
                .ToList().ForEach(a => {
                        Color temp = a.value.color;
                        // Mathf.Lerp clamps t, so with a start of 0.2 and end at 2 s, alpha is 0.6
                        // at 1 s and stays at 1 after that.
                        temp.a = Mathf.Lerp(startAlpha[a.i], 1, time / end);
                    a.value.color = temp;
                });
            }).AddTo(gameObject);
        }
        else if (type == ActionType.Hide)
        {
            System.Action onComplete = () =>
            {
                c.a = 0;
                image.ToList().ForEach(a => a.color = c);
                Next();
            };
            if (end == 0)
            {
                onComplete();
                return;
            }
            this.disposable = Observable.EveryUpdate().TakeWhile(_ => time < end).Finally(onComplete)
            .Subscribe(v => {
                time += Time.deltaTime;
                image.Select((value, i) => new { value, i })
                .ToList().ForEach(a => {
                    Color temp = a.value.color;
                    temp.a = Mathf.Lerp(startAlpha[a.i], 0, time / end);
                    a.value.color = temp;
                });
            }).AddTo(gameObject);
        }
        else if (type == ActionType.Active)
        {
            // Active tints from gray to white and Deactive from white to gray, and they replace
            // the whole color of every image, not only its alpha.
            System.Action onComplete = () =>
            {
                c = Color.white;
                image.ToList().ForEach(a => a.color = c);
                Next();
            };
            if (end == 0)
            {
                onComplete();
                return;
            }
            this.disposable = Observable.EveryUpdate().TakeWhile(_ => time < end).Finally(onComplete)
            .Subscribe(v => {
                time += Time.deltaTime;
                c = Color.Lerp(Color.gray, Color.white, time / end);
                image.ToList().ForEach(a => a.color = c);
            }).AddTo(gameObject);
        }
        else if (type == ActionType.Deactive)
        {
            System.Action onComplete = () =>
            {
                c = Color.gray;
                image.ToList().ForEach(a => a.color = c);
                Next();
            };
            if (end == 0)
            {
                onComplete();
                return;
            }
            this.disposable = Observable.EveryUpdate().TakeWhile(_ => time < end).Finally(onComplete)
            .Subscribe(v => {
                time += Time.deltaTime;
                c = Color.Lerp(Color.white, Color.gray, time / end);
                image.ToList().ForEach(a => a.color = c);
            }).AddTo(gameObject);
        }
    }

    /// <summary>
    /// テキストボックス型の文章を表示する
    /// </summary>
    /// <param name="name">Name.</param>
    /// <param name="text">Text.</param>
    void ShowText(string name, string text)
    {
        if (disposable != null)
        {
            disposable.Dispose();
            disposable = null;
        }
        // An empty name column keeps the previous speaker's name.
        if (!string.IsNullOrEmpty(name))
        {
            nameText.text = name;
        }
        // The script writes line breaks as "@br" because a real newline would split the command
        // when the file is read.
        messageText.text = text.Replace("@br", "\n");
        if (arrowDisposable != null)
        {
            arrowDisposable.Dispose();
            arrowDisposable = null;
        }
        // The timer fires at once and then every 0.8 s, flipping the arrow each time, until
        // StartWait or the next ShowText disposes it.
        arrowDisposable = Observable.Timer(System.TimeSpan.FromSeconds(0), System.TimeSpan.FromSeconds(0.8)).Subscribe(_ =>
        {
            arrow.SetActive(!arrow.activeInHierarchy);
        }).AddTo(this.gameObject);
    }

    /// <summary>
    /// Coroutine behind OnTextNext: it waits waitTime seconds and stops the arrow, then either cuts
    /// the running animation short or moves on to the next line.
    /// </summary>
    public IEnumerator StartWait()
    {
        // A second tap during the wait is dropped, so a quick double tap advances only once.
        if (IsWait)
        {
            yield break;
        }
        IsWait = true;
        yield return new WaitForSeconds(waitTime);
        IsWait = false;
        if (arrowDisposable != null)
        {
            arrowDisposable.Dispose();
            arrowDisposable = null;
        }
        // Disposing a running animation fires its Finally, which sets the end color and calls Next
        // itself, so calling Next here as well would skip a line.
        if (disposable != null)
        {
            disposable.Dispose();
            disposable = null;
        }
        else
        {
            Next();
        }
    }

    public void OnTextNext()
    {
        StartCoroutine(StartWait());
    }

    /// <summary>
    /// A Battle moveType goes to the Card scene; any other value, or no GameDataManager in the
    /// scene, goes to Title.
    /// </summary>
    public void OnSkip() {
        var gd = GameObject.FindObjectOfType<GameDataManager>();
        if (gd != null)
        {
            switch (gd.moveType)
            {
                case MoveType.Battle:
                    SceneManager.LoadScene("Card");
                    break;
                default:
                    SceneManager.LoadScene("Title");
                    break;
            }
        }
        else {
            SceneManager.LoadScene("Title");
        }
    }
}
