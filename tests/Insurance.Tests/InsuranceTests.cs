/*
 * These tests drive the insurance app through its pages the way a user would: they tap links by
 * label, tick policy radios, type into fields, then check which page is active, what its lists
 * show and what the shared `Claims` and `ContactUs` state holds. The static constructor fixes the
 * reported location and mounts the app once. The instance constructor returns to the first page
 * before each test. Because the mounted app is never reset, claims and feedback saved by one test
 * stay visible to the others.
 */
using System;
using System.Linq;
using IntelliFactory.WebSharper;
using IntelliFactory.WebSharper.JQuery.Mobile;
using Website;
using Xunit;
using JQuery = IntelliFactory.WebSharper.JQuery.JQuery;

// The app runs in-process: MIScript.Main() is mounted once in the stand-in's document (one browser session), and
// each test starts on the first page; the page loaders run on the thread pool, so results are awaited with a
// bounded poll.
public class InsuranceTests
{
    /// <summary>
    /// Runs once, before the first test. `GEOLOCATION` is set before the app is mounted, and
    /// `NewClaimLoadsPoliciesAndLocation` expects this value, shown as "(42.33, -83.05)" in
    /// `#locText`.
    /// </summary>
    static InsuranceTests()
    {
        Environment.SetEnvironmentVariable("GEOLOCATION", "42.33,-83.05");
        Browser.Mount(MIScript.Main());
    }

    /// <summary>
    /// xUnit builds a new instance for each test, so every test starts on the first page. Saved
    /// claims persist across tests, so tests compare against counts read at run time rather than
    /// fixed numbers.
    /// </summary>
    public InsuranceTests() { Browser.ShowFirstPage(); }

    /// <summary>
    /// This is the `id` attribute of the page jQuery Mobile currently shows, for example "policies"
    /// or "newClaim".
    /// </summary>
    static string Active => Mobile.Instance.ActivePage.Attr("id");
    static string[] Texts(string selector) => JQuery.Of(selector).ToArray().Select(e => e.TextContent).ToArray();
    /// <summary>
    /// These are the list items in a page's content area; `Items("claims")` selects "#claims
    /// [data-role=content] li".
    /// </summary>
    static string[] Items(string page) => Texts("#" + page + " [data-role=content] li");
    /// <summary>
    /// The test fails if `Browser.WaitFor` gives up before the condition holds.
    /// </summary>
    static void Wait(Func<bool> condition) => Assert.True(Browser.WaitFor(condition));
    /// <summary>
    /// This clicks the last anchor in document order whose text equals the label exactly. `Last`
    /// throws if the page has no such link.
    /// </summary>
    static void Tap(string page, string label) =>
        Browser.Click(JQuery.Of("#" + page + " a").ToArray().Last(a => a.TextContent == label));

    /// <summary>
    /// The path is policies → Claims → New. It then waits until the three policy radios have
    /// loaded, since the loaders run off the test thread.
    /// </summary>
    static void OpenNewClaim()
    {
        Tap("policies", "Claims");
        Tap("claims", "New");
        Assert.Equal("newClaim", Active);
        Wait(() => JQuery.Of("#policychoice input[type=radio]").Length == 3);
    }

    [Fact]
    public void PoliciesPageListsThePolicies()
    {
        Assert.Equal("policies", Active);
        // Waits for all three policy headings before their texts are read.
        Wait(() => JQuery.Of("#policies h3").Length == 3);
        Assert.Equal(new[] { "Automotive 1111", "Home 2222", "Flood 3333" }, Texts("#policies h3"));
    }

    [Fact]
    public void ClaimsPageListsTheSampleClaims()
    {
        Tap("policies", "Claims");
        // The expected count comes from `Claims.getClaims()`, not a constant, so it still holds
        // after `SavedClaimIsListed` has added a claim.
        Wait(() => Items("claims").Length == Claims.getClaims().Length);
        // `TextContent` joins an item's text parts with no separator, hence "1Policy" with no
        // space between them.
        Assert.Contains("Claim Id: 1Policy: #1111   [Automotive]", Items("claims"));
        Assert.Contains("Claim Id: 3Policy: #3333   [Flood]", Items("claims"));
    }

    [Fact]
    public void TappingAClaimShowsItsDetail()
    {
        Tap("policies", "Claims");
        Wait(() => Items("claims").Length > 0);
        // Matching on the prefix "Claim Id: 2Policy" picks claim 2 and not, say, claim 20.
        Browser.Click(JQuery.Of("#claims [data-role=content] a").ToArray().First(a => a.TextContent.StartsWith("Claim Id: 2Policy")));
        Assert.Equal("claimDetail", Active);
        Assert.Contains("Description: Wind / storm damage", Items("claimDetail"));
        Assert.Contains("Status: closed", Items("claimDetail"));
        // The map link puts latitude and longitude joined by "_" after "point.", then the label
        // with its space encoded as %20.
        Assert.Equal("http://bing.com/maps/default.aspx?sp=point.42.388726_-83.17028_Claim%202",
            JQuery.Of("#claimDetail a[target=_blank]").Attr("href"));
        Tap("claimDetail", "Back");
        Assert.Equal("claims", Active);
    }

    [Fact]
    public void NewClaimLoadsPoliciesAndLocation()
    {
        OpenNewClaim();
        // The radio values are the policy numbers, in list order.
        Assert.Equal(new[] { "1111", "2222", "3333" }, JQuery.Of("#policychoice input").ToArray().Select(e => e.Value));
        // `Get(1)` is the second label, the one for policy 2222.
        Assert.Equal("Home", JQuery.Of("#policychoice label").Get(1).TextContent);
        Wait(() => (string)JQuery.Of("#locText").Val() == "(42.33, -83.05)");
    }

    /// <summary>
    /// Covers no input, a policy alone and a description alone. Both together succeed and are
    /// tested in `SavedClaimIsListed`.
    /// </summary>
    [Theory]
    [InlineData(false, false)]
    [InlineData(true, false)]
    [InlineData(false, true)]
    public void SavingWithoutPolicyOrDescriptionIsRefusedAndCloseReturns(bool policy, bool description)
    {
        OpenNewClaim();
        // The cache length before Save, so the test can show that nothing was added.
        int saved = Claims.claimCache.Length;
        if (policy) Browser.Tick("#p1111");
        if (description) Browser.Type("#descText", "Hail");
        Tap("newClaim", "Save");
        Assert.Equal("messageDialog", Active);
        Assert.Equal("Policy and description are required", Texts("#messageText")[0]);
        Tap("messageDialog", "Close");
        Assert.Equal("newClaim", Active);
        // Closing the message keeps what was typed: "Hail" if a description was entered, otherwise
        // empty.
        Assert.Equal(description ? "Hail" : "", JQuery.Of("#descText").Val());
        Assert.Equal(saved, Claims.claimCache.Length);
    }

    [Fact]
    public void SavedClaimIsListed()
    {
        OpenNewClaim();
        Browser.Tick("#p2222");
        Browser.Type("#descText", "Pipe burst");
        Tap("newClaim", "Save");
        Assert.Equal("notificationDialog", Active);
        Assert.Equal("New claim saved", Texts("#notificationMessage")[0]);
        Tap("notificationDialog", "Ok");
        Assert.Equal("claims", Active);
        // The new claim is expected at the head of the cache list, that is, newest first.
        var claim = Claims.claimCache.Head;
        // The tuples compare all four fields in one assertion.
        Assert.Equal(("2222", "Home", "Pipe burst", "open"), (claim.PolicyId, claim.PolicyType, claim.Description, claim.Status));
        Wait(() => Items("claims").Length == Claims.getClaims().Length);
        // The newest claim is also expected at the top of the displayed list.
        Assert.Equal("Claim Id: " + claim.Id + "Policy: #2222   [Home]", Items("claims")[0]);
    }

    [Fact]
    public void ContactUsSubmitsFeedbackAndShowsTheReply()
    {
        Tap("policies", "Contact Us");
        Browser.Type("#feedbackText", "Quick answers, thanks");
        Tap("contactus", "Submit");
        // The reply arrives asynchronously, so the dialog is polled for rather than asserted at
        // once.
        Wait(() => Active == "notificationDialog");
        Assert.Equal("Thank you for your feedback", Texts("#notificationMessage")[0]);
        Assert.Contains("Quick answers, thanks", ContactUs.feedbackKept);
        Tap("notificationDialog", "Ok");
        Assert.Equal("policies", Active);
        Tap("policies", "Contact Us");
        // On a later visit the feedback box is empty again.
        Assert.Equal("", JQuery.Of("#feedbackText").Val());
    }

    [Fact]
    public void BillingPageListsPremiumsAndTotal()
    {
        Tap("policies", "Billing");
        // Four items: one per policy, plus the total (200 + 300 + 250 = 750).
        Wait(() => Items("billing").Length == 4);
        Assert.Equal(new[] { "Automotive 1111200", "Home 2222300", "Flood 3333250", "Total750" }, Items("billing"));
    }

    [Fact]
    public void HomeAndFooterButtonsReachEachMainPage()
    {
        // The array order sets the expected transition direction, so it must match the order of
        // the app's navigation buttons.
        var pages = new[] { ("policies", "Policies"), ("claims", "Claims"), ("billing", "Billing"), ("contactus", "Contact Us") };
        // Every ordered pair, including a page to itself. Each pass first jumps to `from` with
        // `ChangePage`, then taps the target's label.
        foreach (var (from, _) in pages)
            foreach (var (to, label) in pages)
            {
                Mobile.Instance.ChangePage(JQuery.Of("#" + from));
                Tap(from, label);
                Assert.Equal(to, Active);
                // A reverse transition is expected only when the target stands earlier in the
                // array. From "billing" (index 2) to "claims" (1) it is reverse; from "policies"
                // to itself it is not.
                Assert.Equal(string.Compare(to, from) != 0 && Array.FindIndex(pages, p => p.Item1 == to) < Array.FindIndex(pages, p => p.Item1 == from),
                    Mobile.Instance.LastTransition.Reverse);
            }
        // The home icon on the billing page leads to the policies page.
        Browser.Click(JQuery.Of("#billing a[data-icon=home]").Get(0));
        Assert.Equal("policies", Active);
    }
}
