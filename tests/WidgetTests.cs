using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

public class WidgetTests
{
    /// <summary>A new scene with an event system and a canvas, as a scene holding these widgets would have.</summary>
    private static Transform Canvas()
    {
        PlayerLoop.Reset();
        Input.SetTouches();
        new GameObject("EventSystem").AddComponent<EventSystem>();
        return new GameObject("Canvas").AddComponent<Canvas>().transform;
    }

    private static RectTransform Ui(string name, Transform parent, params Type[] components)
    {
        GameObject go = new GameObject(name);
        RectTransform rt = go.AddComponent<RectTransform>();
        rt.SetParent(parent);
        foreach (Type t in components) go.AddComponent(t);
        return rt;
    }

    private static void Click(GameObject target)
    {
        Vector2 point = EventSystem.ScreenPointOf(target);
        EventSystem.current.PointerDown(point);
        EventSystem.current.PointerUp(point);
        PlayerLoop.RunFrames(1);
    }

    [Fact]
    public void TabsShowTheContentOfTheClickedHeader()
    {
        Transform canvas = Canvas();
        RectTransform tabs = Ui("Tabs", canvas);
        tabs.gameObject.SetActive(false);
        Pagination pagination = tabs.gameObject.AddComponent<Pagination>();
        pagination.headerHolder = Ui("Headers", tabs, typeof(VerticalLayoutGroup));
        pagination.paginationHeaderTemplate = Ui("Header", pagination.headerHolder, typeof(Image), typeof(PaginationHeader)).GetComponent<PaginationHeader>();
        pagination.paginationHeaderTemplate.isDefaultHeader = true;
        Ui("Old header", pagination.headerHolder);
        pagination.contentHolder = Ui("Contents", tabs);
        pagination.selectHeaderGroup = Ui("Selected", tabs);
        pagination.disSelectHeaderGroup = Ui("Unselected", tabs);
        PaginationSubContent[] contents = { Ui("Three", pagination.contentHolder, typeof(PaginationSubContent)).GetComponent<PaginationSubContent>(), Ui("Five", pagination.contentHolder, typeof(PaginationSubContent)).GetComponent<PaginationSubContent>() };
        contents[0].data = 3;
        contents[1].data = 5;
        List<int> shown = new List<int>();
        pagination.onHeaderChangedForNumber = shown.Add;
        tabs.gameObject.SetActive(true);

        pagination.SetPaginationCount(new List<int> { 3, 5 });
        PlayerLoop.RunFrames(2);
        Assert.Equal(2, pagination.PaginationHeaders.Count);
        Assert.True(contents[0].gameObject.activeSelf && !contents[1].gameObject.activeSelf);
        Click(pagination.PaginationHeaders[1].gameObject);
        Assert.Equal(new[] { 3, 5 }, shown);
        Assert.True(!contents[0].gameObject.activeSelf && contents[1].gameObject.activeSelf);
        Assert.Same(pagination.selectHeaderGroup, pagination.PaginationHeaders[1].transform.parent);
        pagination.SelectHeader(3);
        Assert.True(contents[0].gameObject.activeSelf);
    }

    [Fact]
    public void AJoystickAndASlideFollowThePointer()
    {
        Transform canvas = Canvas();
        RectTransform area = Ui("Pad", canvas, typeof(Image));
        area.gameObject.SetActive(false);
        FSVjoy joy = area.gameObject.AddComponent<FSVjoy>();
        joy.touchPoint = Ui("Knob", area);
        joy.bgPoint = Ui("Ring", area);
        joy.radius = 100;
        joy.swipeValidDistance = 50;
        joy.swipeTimer = new Unity.Mathematics.float2(0, 1);
        area.gameObject.SetActive(true);
        EventTriggerListener.Get(area).onDown = e => joy.StartClick();
        List<Vector3> swipes = new List<Vector3>();
        joy.onSwipe = swipes.Add;

        Vector2 start = EventSystem.ScreenPointOf(area.gameObject);
        EventSystem.current.PointerDown(start);
        EventSystem.current.PointerMove(start + new Vector2(150, 0));
        PlayerLoop.RunFrames(2);
        Assert.Same(joy, FSVjoy.Instance);
        Assert.Equal(new Vector3(1, 0, 0), joy.direction);
        Assert.Equal((Vector3)start + new Vector3(100, 0, 0), joy.touchPoint.position);
        Assert.Equal(new[] { new Vector3(1, 0, 0) }, swipes);
        EventSystem.current.PointerUp(start);
        PlayerLoop.RunFrames(1);
        Assert.Equal(Vector3.zero, joy.direction);
        Assert.False(joy.bgPoint.gameObject.activeSelf);

        SlidingScreen screen = new GameObject("Screen").AddComponent<SlidingScreen>();
        List<(float, Vector2)> slides = new List<(float, Vector2)>();
        screen.onSliding += (d, dir) => slides.Add((d, dir));
        Input.SetTouches(new Touch { position = new Vector2(100, 100) });
        PlayerLoop.RunFrames(1);
        Input.SetTouches(new Touch { position = new Vector2(103, 104) });
        PlayerLoop.RunFrames(1);
        Input.SetTouches();
        PlayerLoop.RunFrames(1);
        Assert.Equal(new[] { (0f, Vector2.zero), (5f, new Vector2(0.6f, 0.8f)) }, slides);
    }

    [Fact]
    public void SlidersAndSizesFollowTheirValues()
    {
        Transform canvas = Canvas();
        RectTransform bar = Ui("Bar", canvas);
        bar.sizeDelta = new Vector2(200, 20);
        bar.gameObject.SetActive(false);
        bar.gameObject.AddComponent<Slider>();
        FlagSlider flags = bar.gameObject.AddComponent<FlagSlider>();
        flags.flagHolder = Ui("Flags", bar);
        flags.flagTemplate = Ui("Flag", flags.flagHolder, typeof(Image)).GetComponent<Image>();
        bar.gameObject.SetActive(true);
        Sprite star = Sprite.Create(new Texture2D(4, 4), new Rect(0, 0, 4, 4), Vector2.zero);
        flags.SetFlag(0.25f, star, 0.75f);
        flags.UpdateSlider(0.4f);
        Assert.Equal(2, flags.flagHolder.childCount);
        Assert.Equal((-50f, 50f), (flags.flagHolder.GetChild(0).localPosition.x, flags.flagHolder.GetChild(1).localPosition.x));
        Assert.Same(star, flags.flagHolder.GetChild(0).GetComponent<Image>().sprite);
        Assert.Equal(0.4f, bar.GetComponent<Slider>().value);

        RectTransform trail = Ui("Trail", canvas);
        trail.gameObject.SetActive(false);
        BufferSlider buffer = trail.gameObject.AddComponent<BufferSlider>();
        buffer.targetSlider = bar.GetComponent<Slider>();
        buffer.selfSlider = trail.gameObject.AddComponent<Slider>();
        buffer.bufferSpeed = new Unity.Mathematics.float2(0.05f, 0.2f);
        bar.GetComponent<Slider>().value = 1;
        trail.gameObject.SetActive(true);
        bar.GetComponent<Slider>().value = 0.5f;
        PlayerLoop.RunFrames(1);
        Assert.Equal(0.9375f, buffer.selfSlider.value, 4);

        RectTransform row = Ui("Row", canvas, typeof(AdaptiveSize));
        row.GetComponent<AdaptiveSize>().offset = new Vector2(10, 0);
        Ui("A", row).sizeDelta = new Vector2(30, 20);
        Ui("B", row).sizeDelta = new Vector2(40, 20);
        PlayerLoop.RunFrames(2);
        Assert.Equal(new Vector2(80, 100), row.sizeDelta);
    }

    [Fact]
    public void QuickComponentsWriteAJsonTemplateAndAnEmptyXml()
    {
        string dir = FrameworkScene.NewAssets();
        Directory.CreateDirectory(Path.Combine(dir, "Data"));
        QuickJsonComponent json = new GameObject("Json").AddComponent<QuickJsonComponent>();
        json.convertObjectName = "IntFloat";
        json.exportPath = "Data";
        json.jsonName = "intFloat";
        json.Convert();
        Assert.Equal(JsonUtility.ToJson(new IntFloat(), true), File.ReadAllText(Path.Combine(dir, "Data", "intFloat.json")));

        QuickXmlComponent xml = new GameObject("Xml").AddComponent<QuickXmlComponent>();
        xml.path = "Data";
        xml.CreateNullXmlFile();
        string file = Path.Combine(dir, "Data", "New Xml.xml");
        Assert.Equal("<Root />", File.ReadAllText(file));
        File.WriteAllText(file, "<Root><Kept/></Root>");
        xml.CreateNullXmlFile();
        Assert.Equal("<Root><Kept/></Root>", File.ReadAllText(file));
    }
}
