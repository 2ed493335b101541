using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows the cues of an SRT subtitle file on the "Subtitles" text of the current scene, each from
/// its start time to its end time. Lives on the DialogueManager, which sets Subtitle and starts it.
/// </summary>
public class SubtitleDisplayer : MonoBehaviour
{
    /// <summary>
    /// One numbered cue of an SRT file; times are seconds from the start of the file.
    /// </summary>
    public class SubtitleCue
    {
        public int index;
        public float startTime;
        public float endTime;
        public string text;
    }

    /// <summary>
    /// The SRT file StartBeginRoutine plays.
    /// </summary>
    public TextAsset Subtitle;
    public Text subtitleText;

    private Coroutine routine;

    /// <summary>
    /// Finds the text named "Subtitles" under the "UI Canvas" of the scene just loaded, and clears
    /// it. Called after each load of the compound, since this object outlives the scene.
    /// </summary>
    public void InitializeSubtitles() {
        StopRunning();
        subtitleText = null;

        GameObject canvas = GameObject.Find("UI Canvas");
        if (canvas != null) {
            Transform t = canvas.transform.Find("Subtitles");
            if (t != null) {
                subtitleText = t.GetComponent<Text>();
            }
        }
        if (subtitleText == null) {
            GameObject subtitles = GameObject.Find("Subtitles");
            if (subtitles != null) {
                subtitleText = subtitles.GetComponent<Text>();
            }
        }

        if (subtitleText != null) {
            subtitleText.text = string.Empty;
        } else {
            Debug.Log("No subtitle text found in this scene.");
        }
    }

    /// <summary>
    /// Plays Subtitle from its first cue, replacing any subtitles already running.
    /// </summary>
    public void StartBeginRoutine() {
        StopRunning();
        if (Subtitle == null) {
            Debug.Log("No subtitle file set.");
            return;
        }
        routine = StartCoroutine(Begin(ParseSrt(Subtitle.text)));
    }

    /// <summary>
    /// Stops the running subtitles and clears the text.
    /// </summary>
    public void StopSubtitles() {
        StopRunning();
        ShowText(string.Empty);
    }

    private void StopRunning() {
        if (routine != null) {
            StopCoroutine(routine);
            routine = null;
        }
    }

    /// <summary>
    /// Follows scaled time, so the subtitles wait while the game is paused along with the voice.
    /// </summary>
    private IEnumerator Begin(List<SubtitleCue> cues) {
        ShowText(string.Empty);
        float startedAt = Time.time;

        foreach (SubtitleCue cue in cues) {
            while (Time.time - startedAt < cue.startTime) {
                yield return null;
            }
            ShowText(cue.text);

            while (Time.time - startedAt < cue.endTime) {
                yield return null;
            }
            ShowText(string.Empty);
        }
        routine = null;
    }

    private void ShowText(string text) {
        if (subtitleText == null) {
            return;
        }
        subtitleText.text = text;
    }

    /// <summary>
    /// Reads blocks separated by blank lines: an optional index line, a
    /// "00:00:01,000 --> 00:00:03,500" line, then one or more text lines. Blocks without a valid
    /// time line are skipped. Cues are returned in start-time order.
    /// </summary>
    private static List<SubtitleCue> ParseSrt(string srt) {
        List<SubtitleCue> cues = new List<SubtitleCue>();
        if (string.IsNullOrEmpty(srt)) {
            return cues;
        }

        string[] lines = srt.Replace("\uFEFF", "").Replace("\r\n", "\n").Replace('\r', '\n').Split('\n');
        int i = 0;
        while (i < lines.Length) {
            // Skip blank lines between blocks.
            while (i < lines.Length && lines[i].Trim().Length == 0) {
                i++;
            }
            if (i >= lines.Length) {
                break;
            }

            SubtitleCue cue = new SubtitleCue();
            if (!lines[i].Contains("-->")) {
                int.TryParse(lines[i].Trim(), NumberStyles.Integer, CultureInfo.InvariantCulture, out cue.index);
                i++;
            }

            bool timed = i < lines.Length && TryParseTimes(lines[i], out cue.startTime, out cue.endTime);
            // A blank line ends the block here, so the next block is not read as this one's text.
            if (i < lines.Length && lines[i].Trim().Length > 0) {
                i++;
            }

            List<string> textLines = new List<string>();
            while (i < lines.Length && lines[i].Trim().Length > 0) {
                textLines.Add(lines[i].Trim());
                i++;
            }

            if (timed) {
                cue.text = string.Join("\n", textLines.ToArray());
                cues.Add(cue);
            }
        }

        cues.Sort((a, b) => a.startTime.CompareTo(b.startTime));
        return cues;
    }

    private static bool TryParseTimes(string line, out float start, out float end) {
        start = 0f;
        end = 0f;
        int arrow = line.IndexOf("-->");
        if (arrow < 0) {
            return false;
        }
        return TryParseTime(line.Substring(0, arrow), out start) && TryParseTime(line.Substring(arrow + 3), out end);
    }

    /// <summary>
    /// "hh:mm:ss,mmm" (a dot is accepted for the comma) to seconds.
    /// </summary>
    private static bool TryParseTime(string text, out float seconds) {
        seconds = 0f;
        string[] parts = text.Trim().Replace(',', '.').Split(':');
        if (parts.Length != 3) {
            return false;
        }

        int hours, minutes;
        double secs;
        if (!int.TryParse(parts[0], NumberStyles.Integer, CultureInfo.InvariantCulture, out hours)
            || !int.TryParse(parts[1], NumberStyles.Integer, CultureInfo.InvariantCulture, out minutes)
            || !double.TryParse(parts[2], NumberStyles.Float, CultureInfo.InvariantCulture, out secs)) {
            return false;
        }

        seconds = (float)(hours * 3600 + minutes * 60 + secs);
        return true;
    }
}
