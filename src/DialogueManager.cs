/*
 * Loads subtitle files for each voice-over scene in five languages and starts the one matching the
 * player's language on a SubtitleDisplayer. Start fills each five-element array from Resources. A
 * caller then passes one array to DisplaySubtitles(TextAsset[]). That overload reads the current
 * language from GameController.gc.options, picks an index and forwards the chosen asset to
 * DisplaySubtitles(TextAsset). The single-asset overload checks the subtitlesEnabled flag and
 * null, then hands the file to subtitleDisplayer and starts its routine. The arrays only hold the
 * loaded files once Start has run, so the array overload is meant to be called after that.
 */
using UnityEngine;

public class DialogueManager : MonoBehaviour
{
    /// <summary>
    /// Receives every chosen subtitle file and is also the target of StopSubtitles. Neither method
    /// null-checks it, so it has to be assigned in the Inspector before subtitles are shown or
    /// stopped.
    /// </summary>
    public SubtitleDisplayer subtitleDisplayer;
    /// <summary>
    /// Only the single-asset DisplaySubtitles reads this flag. The language switch still runs when
    /// it is false, but the call then ends before anything reaches the displayer, including the
    /// null log. StopSubtitles ignores the flag.
    /// </summary>
    public bool subtitlesEnabled;

    /// <summary>
    /// Each header group below pairs five per-language TextAsset fields with an array for the same
    /// scene, all visible in the Inspector under that heading. Whatever the Inspector holds in the
    /// arrays is replaced in Start.
    /// </summary>
    [Header("Intro")]
    public TextAsset intro_eng;
    public TextAsset intro_de;
    public TextAsset intro_fr;
    public TextAsset intro_ru;
    public TextAsset intro_es;

    // 0 = eng, 1 = de, 2 = fr, 3 = ru, 4 = es
    public TextAsset[] intro_subtitles;

    [Header("Community Hall Tapedeck")]
    public TextAsset vo_ch_eng;
    public TextAsset vo_ch_de;
    public TextAsset vo_ch_fr;
    public TextAsset vo_ch_ru;
    public TextAsset vo_ch_es;

    // 0 = eng, 1 = de, 2 = fr, 3 = ru, 4 = es
    public TextAsset[] vo_ch_subtitles;

    [Header("Farm Shed Tapedeck")]
    public TextAsset vo_farmshed_eng;
    public TextAsset vo_farmshed_de;
    public TextAsset vo_farmshed_fr;
    public TextAsset vo_farmshed_ru;
    public TextAsset vo_farmshed_es;

    // 0 = eng, 1 = de, 2 = fr, 3 = ru, 4 = es
    public TextAsset[] vo_farmshed_subtitles;

    [Header("Andrew's Trailer Tapedeck")]
    public TextAsset vo_andrew_eng;
    public TextAsset vo_andrew_de;
    public TextAsset vo_andrew_fr;
    public TextAsset vo_andrew_ru;
    public TextAsset vo_andrew_es;

    // 0 = eng, 1 = de, 2 = fr, 3 = ru, 4 = es
    public TextAsset[] vo_andrew_subtitles;

    [Header("Viola's Trailer Tapedeck")]
    public TextAsset vo_viola_eng;
    public TextAsset vo_viola_de;
    public TextAsset vo_viola_fr;
    public TextAsset vo_viola_ru;
    public TextAsset vo_viola_es;

    // 0 = eng, 1 = de, 2 = fr, 3 = ru, 4 = es
    public TextAsset[] vo_viola_subtitles;

    [Header("School Tapedeck")]
    public TextAsset vo_school_eng;
    public TextAsset vo_school_de;
    public TextAsset vo_school_fr;
    public TextAsset vo_school_ru;
    public TextAsset vo_school_es;

    // 0 = eng, 1 = de, 2 = fr, 3 = ru, 4 = es
    public TextAsset[] vo_school_subtitles;

    [Header("Rectory 1F Tapedeck")]
    public TextAsset vo_rectory1f_eng;
    public TextAsset vo_rectory1f_de;
    public TextAsset vo_rectory1f_fr;
    public TextAsset vo_rectory1f_ru;
    public TextAsset vo_rectory1f_es;

    // 0 = eng, 1 = de, 2 = fr, 3 = ru, 4 = es
    public TextAsset[] vo_rectory1f_subtitles;

    [Header("Leonard's Trailer Tapedeck")]
    public TextAsset vo_leonard_eng;
    public TextAsset vo_leonard_de;
    public TextAsset vo_leonard_fr;
    public TextAsset vo_leonard_ru;
    public TextAsset vo_leonard_es;

    // 0 = eng, 1 = de, 2 = fr, 3 = ru, 4 = es
    public TextAsset[] vo_leonard_subtitles;

    [Header("Peyton's Trailer Tapedeck")]
    public TextAsset vo_peyton_eng;
    public TextAsset vo_peyton_de;
    public TextAsset vo_peyton_fr;
    public TextAsset vo_peyton_ru;
    public TextAsset vo_peyton_es;

    // 0 = eng, 1 = de, 2 = fr, 3 = ru, 4 = es
    public TextAsset[] vo_peyton_subtitles;

    [Header("Cleansing Room Tapedeck")]
    public TextAsset vo_barn_eng;
    public TextAsset vo_barn_de;
    public TextAsset vo_barn_fr;
    public TextAsset vo_barn_ru;
    public TextAsset vo_barn_es;

    // 0 = eng, 1 = de, 2 = fr, 3 = ru, 4 = es
    public TextAsset[] vo_barn_subtitles;

    [Header("Mines Tapedeck")]
    public TextAsset vo_mines_eng;
    public TextAsset vo_mines_de;
    public TextAsset vo_mines_fr;
    public TextAsset vo_mines_ru;
    public TextAsset vo_mines_es;

    // 0 = eng, 1 = de, 2 = fr, 3 = ru, 4 = es
    public TextAsset[] vo_mines_subtitles;

    /// <summary>
    /// Follows the same five-fields-plus-array layout as the tapedeck groups. Its array is loaded
    /// from rectory2f_srt paths, which have no speaker prefix, unlike most other groups.
    /// </summary>
    [Header("Rectory 2F Video")]
    public TextAsset vo_rectory2f_eng;
    public TextAsset vo_rectory2f_de;
    public TextAsset vo_rectory2f_fr;
    public TextAsset vo_rectory2f_ru;
    public TextAsset vo_rectory2f_es;

    // 0 = eng, 1 = de, 2 = fr, 3 = ru, 4 = es
    public TextAsset[] vo_rectory2f_subtitles;

    [Header("Chapel Tapedeck")]
    public TextAsset vo_chapel_eng;
    public TextAsset vo_chapel_de;
    public TextAsset vo_chapel_fr;
    public TextAsset vo_chapel_ru;
    public TextAsset vo_chapel_es;

    // 0 = eng, 1 = de, 2 = fr, 3 = ru, 4 = es
    public TextAsset[] vo_chapel_subtitles;

    [Header("Bunker Tapedeck")]
    public TextAsset vo_bunker_eng;
    public TextAsset vo_bunker_de;
    public TextAsset vo_bunker_fr;
    public TextAsset vo_bunker_ru;
    public TextAsset vo_bunker_es;

    // 0 = eng, 1 = de, 2 = fr, 3 = ru, 4 = es
    public TextAsset[] vo_bunker_subtitles;

    /// <summary>
    /// The five memory groups differ only by their number, which also appears in their resource
    /// paths, memory_1_srt through memory_5_srt.
    /// </summary>
    [Header("Memory 1")]
    public TextAsset vo_memory1_eng;
    public TextAsset vo_memory1_de;
    public TextAsset vo_memory1_fr;
    public TextAsset vo_memory1_ru;
    public TextAsset vo_memory1_es;

    // 0 = eng, 1 = de, 2 = fr, 3 = ru, 4 = es
    public TextAsset[] vo_memory1_subtitles;

    [Header("Memory 2")]
    public TextAsset vo_memory2_eng;
    public TextAsset vo_memory2_de;
    public TextAsset vo_memory2_fr;
    public TextAsset vo_memory2_ru;
    public TextAsset vo_memory2_es;

    // 0 = eng, 1 = de, 2 = fr, 3 = ru, 4 = es
    public TextAsset[] vo_memory2_subtitles;

    [Header("Memory 3")]
    public TextAsset vo_memory3_eng;
    public TextAsset vo_memory3_de;
    public TextAsset vo_memory3_fr;
    public TextAsset vo_memory3_ru;
    public TextAsset vo_memory3_es;

    // 0 = eng, 1 = de, 2 = fr, 3 = ru, 4 = es
    public TextAsset[] vo_memory3_subtitles;

    [Header("Memory 4")]
    public TextAsset vo_memory4_eng;
    public TextAsset vo_memory4_de;
    public TextAsset vo_memory4_fr;
    public TextAsset vo_memory4_ru;
    public TextAsset vo_memory4_es;

    // 0 = eng, 1 = de, 2 = fr, 3 = ru, 4 = es
    public TextAsset[] vo_memory4_subtitles;

    [Header("Memory 5")]
    public TextAsset vo_memory5_eng;
    public TextAsset vo_memory5_de;
    public TextAsset vo_memory5_fr;
    public TextAsset vo_memory5_ru;
    public TextAsset vo_memory5_es;

    // 0 = eng, 1 = de, 2 = fr, 3 = ru, 4 = es
    public TextAsset[] vo_memory5_subtitles;

    /// <summary>
    /// The ending array is loaded from ending_vo_srt and its four language-suffixed variants.
    /// </summary>
    [Header("Ending")]
    public TextAsset vo_ending_eng;
    public TextAsset vo_ending_de;
    public TextAsset vo_ending_fr;
    public TextAsset vo_ending_ru;
    public TextAsset vo_ending_es;

    // 0 = eng, 1 = de, 2 = fr, 3 = ru, 4 = es
    public TextAsset[] vo_ending_subtitles;

    /// <summary>
    /// Unity calls Start once before the component's first Update. Resources.Load looks up a path
    /// relative to a Resources folder, without file extension, and returns null when nothing of
    /// that type is found there. A misspelled or missing file therefore leaves a null slot in its
    /// array instead of throwing. Each array is built in the fixed order English (no suffix), then
    /// _de, _fr, _ru and _es. DisplaySubtitles(TextAsset[]) relies on that order: English 0, German
    /// 1, French 2, Russian 3, Spanish 4. Before filling the arrays, Start assigns vo_school_eng
    /// from the same path as the school array's first slot. It is the only single-language field
    /// this method sets.
    /// </summary>
    void Start()
    {
        // VO EN
        vo_school_eng = Resources.Load<TextAsset>("Subtitles/SRT Files/lilian_school_srt");

        // Set up subtitle text file arrays.
        intro_subtitles = new TextAsset[] { Resources.Load<TextAsset>("Subtitles/SRT Files/lilian_intro_srt"),
        Resources.Load<TextAsset>("Subtitles/SRT Files/lilian_intro_srt_de"),
        Resources.Load<TextAsset>("Subtitles/SRT Files/lilian_intro_srt_fr"),
        Resources.Load<TextAsset>("Subtitles/SRT Files/lilian_intro_srt_ru"),
        Resources.Load<TextAsset>("Subtitles/SRT Files/lilian_intro_srt_es")
        };

        // Community hall files use the lilian_communityhall_srt base name. For Russian, the switch
        // picks index 3, which here is lilian_communityhall_srt_ru.
        vo_ch_subtitles = new TextAsset[] { Resources.Load<TextAsset>("Subtitles/SRT Files/lilian_communityhall_srt"),
        Resources.Load<TextAsset>("Subtitles/SRT Files/lilian_communityhall_srt_de"),
        Resources.Load<TextAsset>("Subtitles/SRT Files/lilian_communityhall_srt_fr"),
        Resources.Load<TextAsset>("Subtitles/SRT Files/lilian_communityhall_srt_ru"),
        Resources.Load<TextAsset>("Subtitles/SRT Files/lilian_communityhall_srt_es")
        };

        vo_farmshed_subtitles = new TextAsset[] { Resources.Load<TextAsset>("Subtitles/SRT Files/lilian_farmshed_srt"),
        Resources.Load<TextAsset>("Subtitles/SRT Files/lilian_farmshed_srt_de"),
        Resources.Load<TextAsset>("Subtitles/SRT Files/lilian_farmshed_srt_fr"),
        Resources.Load<TextAsset>("Subtitles/SRT Files/lilian_farmshed_srt_ru"),
        Resources.Load<TextAsset>("Subtitles/SRT Files/lilian_farmshed_srt_es")
        };

        vo_andrew_subtitles = new TextAsset[] { Resources.Load<TextAsset>("Subtitles/SRT Files/lilian_andrewstrailer_srt"),
        Resources.Load<TextAsset>("Subtitles/SRT Files/lilian_andrewstrailer_srt_de"),
        Resources.Load<TextAsset>("Subtitles/SRT Files/lilian_andrewstrailer_srt_fr"),
        Resources.Load<TextAsset>("Subtitles/SRT Files/lilian_andrewstrailer_srt_ru"),
        Resources.Load<TextAsset>("Subtitles/SRT Files/lilian_andrewstrailer_srt_es")
        };

        vo_viola_subtitles = new TextAsset[] { Resources.Load<TextAsset>("Subtitles/SRT Files/lilian_violastrailer_srt"),
        Resources.Load<TextAsset>("Subtitles/SRT Files/lilian_violastrailer_srt_de"),
        Resources.Load<TextAsset>("Subtitles/SRT Files/lilian_violastrailer_srt_fr"),
        Resources.Load<TextAsset>("Subtitles/SRT Files/lilian_violastrailer_srt_ru"),
        Resources.Load<TextAsset>("Subtitles/SRT Files/lilian_violastrailer_srt_es")
        };

        // Slot 0 loads the same path already assigned to vo_school_eng at the top of Start.
        vo_school_subtitles = new TextAsset[] { Resources.Load<TextAsset>("Subtitles/SRT Files/lilian_school_srt"),
        Resources.Load<TextAsset>("Subtitles/SRT Files/lilian_school_srt_de"),
        Resources.Load<TextAsset>("Subtitles/SRT Files/lilian_school_srt_fr"),
        Resources.Load<TextAsset>("Subtitles/SRT Files/lilian_school_srt_ru"),
        Resources.Load<TextAsset>("Subtitles/SRT Files/lilian_school_srt_es")
        };

        // The only group whose base name begins with james_ rather than lilian_. The paths must
        // match the asset names exactly, since lookup is by path.
        vo_rectory1f_subtitles = new TextAsset[] { Resources.Load<TextAsset>("Subtitles/SRT Files/james_rectory1f_srt"),
        Resources.Load<TextAsset>("Subtitles/SRT Files/james_rectory1f_srt_de"),
        Resources.Load<TextAsset>("Subtitles/SRT Files/james_rectory1f_srt_fr"),
        Resources.Load<TextAsset>("Subtitles/SRT Files/james_rectory1f_srt_ru"),
        Resources.Load<TextAsset>("Subtitles/SRT Files/james_rectory1f_srt_es")
        };

        vo_leonard_subtitles = new TextAsset[] { Resources.Load<TextAsset>("Subtitles/SRT Files/lilian_leonardstrailer_srt"),
        Resources.Load<TextAsset>("Subtitles/SRT Files/lilian_leonardstrailer_srt_de"),
        Resources.Load<TextAsset>("Subtitles/SRT Files/lilian_leonardstrailer_srt_fr"),
        Resources.Load<TextAsset>("Subtitles/SRT Files/lilian_leonardstrailer_srt_ru"),
        Resources.Load<TextAsset>("Subtitles/SRT Files/lilian_leonardstrailer_srt_es")
        };

        vo_peyton_subtitles = new TextAsset[] { Resources.Load<TextAsset>("Subtitles/SRT Files/lilian_peytonstrailer_srt"),
        Resources.Load<TextAsset>("Subtitles/SRT Files/lilian_peytonstrailer_srt_de"),
        Resources.Load<TextAsset>("Subtitles/SRT Files/lilian_peytonstrailer_srt_fr"),
        Resources.Load<TextAsset>("Subtitles/SRT Files/lilian_peytonstrailer_srt_ru"),
        Resources.Load<TextAsset>("Subtitles/SRT Files/lilian_peytonstrailer_srt_es")
        };

        vo_barn_subtitles = new TextAsset[] { Resources.Load<TextAsset>("Subtitles/SRT Files/lilian_cleansingroom_srt"),
        Resources.Load<TextAsset>("Subtitles/SRT Files/lilian_cleansingroom_srt_de"),
        Resources.Load<TextAsset>("Subtitles/SRT Files/lilian_cleansingroom_srt_fr"),
        Resources.Load<TextAsset>("Subtitles/SRT Files/lilian_cleansingroom_srt_ru"),
        Resources.Load<TextAsset>("Subtitles/SRT Files/lilian_cleansingroom_srt_es")
        };

        vo_mines_subtitles = new TextAsset[] { Resources.Load<TextAsset>("Subtitles/SRT Files/lilian_mines_srt"),
        Resources.Load<TextAsset>("Subtitles/SRT Files/lilian_mines_srt_de"),
        Resources.Load<TextAsset>("Subtitles/SRT Files/lilian_mines_srt_fr"),
        Resources.Load<TextAsset>("Subtitles/SRT Files/lilian_mines_srt_ru"),
        Resources.Load<TextAsset>("Subtitles/SRT Files/lilian_mines_srt_es")
        };

        vo_rectory2f_subtitles = new TextAsset[] { Resources.Load<TextAsset>("Subtitles/SRT Files/rectory2f_srt"),
        Resources.Load<TextAsset>("Subtitles/SRT Files/rectory2f_srt_de"),
        Resources.Load<TextAsset>("Subtitles/SRT Files/rectory2f_srt_fr"),
        Resources.Load<TextAsset>("Subtitles/SRT Files/rectory2f_srt_ru"),
        Resources.Load<TextAsset>("Subtitles/SRT Files/rectory2f_srt_es")
        };

        // Like rectory2f, the chapel paths carry no speaker prefix: chapel_srt plus its language
        // suffixes.
        vo_chapel_subtitles = new TextAsset[] { Resources.Load<TextAsset>("Subtitles/SRT Files/chapel_srt"),
        Resources.Load<TextAsset>("Subtitles/SRT Files/chapel_srt_de"),
        Resources.Load<TextAsset>("Subtitles/SRT Files/chapel_srt_fr"),
        Resources.Load<TextAsset>("Subtitles/SRT Files/chapel_srt_ru"),
        Resources.Load<TextAsset>("Subtitles/SRT Files/chapel_srt_es")
        };

        vo_bunker_subtitles = new TextAsset[] { Resources.Load<TextAsset>("Subtitles/SRT Files/lilian_bunker_srt"),
        Resources.Load<TextAsset>("Subtitles/SRT Files/lilian_bunker_srt_de"),
        Resources.Load<TextAsset>("Subtitles/SRT Files/lilian_bunker_srt_fr"),
        Resources.Load<TextAsset>("Subtitles/SRT Files/lilian_bunker_srt_ru"),
        Resources.Load<TextAsset>("Subtitles/SRT Files/lilian_bunker_srt_es")
        };

        vo_memory1_subtitles = new TextAsset[] { Resources.Load<TextAsset>("Subtitles/SRT Files/memory_1_srt"),
        Resources.Load<TextAsset>("Subtitles/SRT Files/memory_1_srt_de"),
        Resources.Load<TextAsset>("Subtitles/SRT Files/memory_1_srt_fr"),
        Resources.Load<TextAsset>("Subtitles/SRT Files/memory_1_srt_ru"),
        Resources.Load<TextAsset>("Subtitles/SRT Files/memory_1_srt_es")
        };

        vo_memory2_subtitles = new TextAsset[] { Resources.Load<TextAsset>("Subtitles/SRT Files/memory_2_srt"),
        Resources.Load<TextAsset>("Subtitles/SRT Files/memory_2_srt_de"),
        Resources.Load<TextAsset>("Subtitles/SRT Files/memory_2_srt_fr"),
        Resources.Load<TextAsset>("Subtitles/SRT Files/memory_2_srt_ru"),
        Resources.Load<TextAsset>("Subtitles/SRT Files/memory_2_srt_es")
        };

        vo_memory3_subtitles = new TextAsset[] { Resources.Load<TextAsset>("Subtitles/SRT Files/memory_3_srt"),
        Resources.Load<TextAsset>("Subtitles/SRT Files/memory_3_srt_de"),
        Resources.Load<TextAsset>("Subtitles/SRT Files/memory_3_srt_fr"),
        Resources.Load<TextAsset>("Subtitles/SRT Files/memory_3_srt_ru"),
        Resources.Load<TextAsset>("Subtitles/SRT Files/memory_3_srt_es")
        };

        vo_memory4_subtitles = new TextAsset[] { Resources.Load<TextAsset>("Subtitles/SRT Files/memory_4_srt"),
        Resources.Load<TextAsset>("Subtitles/SRT Files/memory_4_srt_de"),
        Resources.Load<TextAsset>("Subtitles/SRT Files/memory_4_srt_fr"),
        Resources.Load<TextAsset>("Subtitles/SRT Files/memory_4_srt_ru"),
        Resources.Load<TextAsset>("Subtitles/SRT Files/memory_4_srt_es")
        };

        vo_memory5_subtitles = new TextAsset[] { Resources.Load<TextAsset>("Subtitles/SRT Files/memory_5_srt"),
        Resources.Load<TextAsset>("Subtitles/SRT Files/memory_5_srt_de"),
        Resources.Load<TextAsset>("Subtitles/SRT Files/memory_5_srt_fr"),
        Resources.Load<TextAsset>("Subtitles/SRT Files/memory_5_srt_ru"),
        Resources.Load<TextAsset>("Subtitles/SRT Files/memory_5_srt_es")
        };

        vo_ending_subtitles = new TextAsset[] { Resources.Load<TextAsset>("Subtitles/SRT Files/ending_vo_srt"),
        Resources.Load<TextAsset>("Subtitles/SRT Files/ending_vo_srt_de"),
        Resources.Load<TextAsset>("Subtitles/SRT Files/ending_vo_srt_fr"),
        Resources.Load<TextAsset>("Subtitles/SRT Files/ending_vo_srt_ru"),
        Resources.Load<TextAsset>("Subtitles/SRT Files/ending_vo_srt_es")
        };
    }

    /// <summary>
    /// The order of the checks matters. subtitlesEnabled is tested first, so with subtitles off a
    /// null file is silently ignored and never logged. The null check uses UnityEngine.Object
    /// equality, which also treats a destroyed asset as null. When the file is null, the method
    /// returns before touching the displayer, so its current Subtitle is left as it was and no
    /// routine is started.
    /// </summary>
    public void DisplaySubtitles(TextAsset srt)
    {
        if (subtitlesEnabled)
        {
            if (srt == null)
            {
                Debug.Log("Subtitle file doesn't exist.");
                return;
            }

            // The file is assigned before StartBeginRoutine is called, so that call runs with this
            // file already set as Subtitle.
            subtitleDisplayer.Subtitle = srt;
            subtitleDisplayer.StartBeginRoutine();
        }
    }

    /// <summary>
    /// Maps the current language to a fixed slot and delegates, so the enabled and null checks
    /// happen only in the single-asset overload. The array must follow Start's order and have an
    /// element at the chosen index. A shorter array throws IndexOutOfRangeException for the
    /// languages past its end. Example: German selects index 1, so passing vo_memory2_subtitles
    /// shows memory_2_srt_de. The switch has no default case, so a language value outside these
    /// five cases displays nothing and logs nothing.
    /// </summary>
    public void DisplaySubtitles(TextAsset[] subtitleArray)
    {
        // GameController.gc is read through a static reference on every call, so it and its
        // options must exist whenever subtitles are requested.
        switch (GameController.gc.options.currentLanguage)
        {
            case OptionsManager.Language.English:
                DisplaySubtitles(subtitleArray[0]);
                break;
            case OptionsManager.Language.German:
                DisplaySubtitles(subtitleArray[1]);
                break;
            case OptionsManager.Language.French:
                DisplaySubtitles(subtitleArray[2]);
                break;
            case OptionsManager.Language.Russian:
                DisplaySubtitles(subtitleArray[3]);
                break;
            case OptionsManager.Language.Spanish:
                DisplaySubtitles(subtitleArray[4]);
                break;
        }
    }

    /// <summary>
    /// Forwards straight to the displayer without checking subtitlesEnabled. A stop request
    /// therefore reaches it even while subtitles are switched off.
    /// </summary>
    public void StopSubtitles()
    {
        subtitleDisplayer.StopSubtitles();
    }
}
