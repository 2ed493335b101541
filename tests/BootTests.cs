/*
 * Boots the game into the main menu and checks, in one pass, the option defaults and string table,
 * the button labels, layout and navigation, the music and cursor, the fade-in that removes itself,
 * pointer highlighting of a selectable text, and that restarting leaves a single controller and
 * fade-in.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

public class BootTests : GameTest
{
    [Fact]
    public void J1_BootsToTheMainMenu()
    {
        Host.StartIn("main_menu");
        Frame();

        GameController first = gc;
        UIMainMenu menu = Find<UIMainMenu>();
        OptionsManager options = first.options;
        Assert.Equal(options.defaultBrightness, options.brightness);
        Assert.Equal(options.defaultMusicVolume, options.musicVolume);
        Assert.Equal(options.defaultLookSensitivity, options.lookSensitivity);
        Assert.Equal("New Game", first.strings.GetString("menu_new_game"));

        Button[] buttons = { menu.newGame, menu.continueGame, menu.options, menu.quitGame };
        Assert.Equal(new[] { "New Game", "Continue", "Options", "Quit" },
            buttons.Select(b => b.GetComponentInChildren<Text>().text).ToArray());
        // Assert.Equal compares through IEquatable, so each position must match exactly rather
        // than within the tolerance of ==; button k sits at the initial Y plus k offsets, so with
        // an initial Y of 0 and an offset of -40, Quit at k = 3 is expected at y = -120.
        for (int k = 0; k < buttons.Length; k++)
            Assert.Equal(new Vector2(menu.initOptionPositionX, menu.initOptionPositionY + k * menu.buttonYOffset),
                buttons[k].GetComponent<RectTransform>().anchoredPosition);
        Assert.False(menu.continueGame.interactable);
        // Navigation links New Game straight to Options in both directions, passing over Continue,
        // which the line above requires to be not interactable.
        Assert.Same(menu.options, menu.newGame.navigation.selectOnDown);
        Assert.Same(menu.newGame, menu.options.navigation.selectOnUp);

        Assert.True(first.music.audioSource.isPlaying);
        Assert.Equal("theme", first.music.audioSource.clip.name);
        Assert.Equal("Version 1.0", GameObject.Find("Version").GetComponent<Text>().text);
        Assert.Equal(CursorLockMode.None, Cursor.lockState);
        Assert.True(Cursor.visible);

        Transform overlay = GameObject.Find("Color Overlay Canvas").transform;
        Assert.NotNull(overlay.GetComponentInChildren<UIFadeIn>());
        Vector2 titleBefore = GameObject.Find("Title").GetComponent<RectTransform>().anchoredPosition;
        Color overlayBefore = GameObject.Find("Overlay").GetComponent<Image>().color;
        // At a Step of 1/30 s this runs about 186 frames, after which the fade-in component is
        // expected to be gone and the title and overlay to differ from their first values.
        Run(6.2f);
        Assert.Null(overlay.GetComponentInChildren<UIFadeIn>());
        Assert.NotEqual(titleBefore, GameObject.Find("Title").GetComponent<RectTransform>().anchoredPosition);
        Assert.NotEqual(overlayBefore, GameObject.Find("Overlay").GetComponent<Image>().color);

        // The engine's event system hands pointer events to the handler interfaces it finds.
        UISelectableText selectable = Find<UISelectableText>();
        PointerEventData pointer = new PointerEventData(EventSystem.current);
        foreach (IPointerEnterHandler h in selectable.GetComponents<IPointerEnterHandler>())
            h.OnPointerEnter(pointer);
        Assert.Equal(selectable.highlightedColor, selectable.text.color);
        foreach (IPointerExitHandler h in selectable.GetComponents<IPointerExitHandler>())
            h.OnPointerExit(pointer);
        Assert.Equal(selectable.normalColor, selectable.text.color);

        // Loading the menu again brings a second copy of the prefab, which destroys itself without
        // setting the menu up a second time.
        first.RestartGame();
        // About six frames of Step give the reload time to run before the objects are counted.
        Run(0.2f);
        Assert.Single(Object.FindObjectsOfType<GameController>());
        Assert.Same(first, gc);
        Assert.Single(Object.FindObjectsOfType<UIFadeIn>());
    }
}
