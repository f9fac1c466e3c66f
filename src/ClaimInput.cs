/*
 * Builds a jQuery Mobile page for entering a new claim, and keeps what the user enters in one
 * shared static form object. ClaimInputPage assembles the markup and wires the handlers. Radio
 * changes and description edits write into currentForm, Cancel navigates back to the claims page,
 * and Save reads currentForm to save a claim or show a message dialog. Two page-show handlers act
 * only on forward navigation. One clears the form and fields, and the other starts async loads
 * that fill the policy radios and the location field.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using IntelliFactory.WebSharper.Html;
using IntelliFactory.WebSharper.JQuery.Mobile;
using IntelliFactory.WebSharper.JQuery;
using IntelliFactory.WebSharper.Html5;
using Microsoft.FSharp.Collections;
using Microsoft.FSharp.Control;
using Microsoft.FSharp.Core;
using Element = IntelliFactory.WebSharper.Html.Element;
using Operators = IntelliFactory.WebSharper.Html.Operators;
using MouseEvent = IntelliFactory.WebSharper.Html.Events.MouseEvent;
using JQuery = IntelliFactory.WebSharper.JQuery.JQuery;

public static partial class ClaimInput
{
    /// <summary>
    /// Mutable holder for the values Save needs. A null FSharpOption (None) in Description or
    /// PolicyId means nothing has been entered yet, which is exactly what OnClickSave tests.
    /// </summary>
    public sealed class ClaimFormData{
        public Claims.Location Location {get; set;}
        public FSharpOption<string> Description {get; set;}
        public FSharpOption<string> PolicyId {get; set;}

        public ClaimFormData (Claims.Location location, FSharpOption<string> description, FSharpOption<string> policyId) {
            Location = location;
            Description = description;
            PolicyId = policyId;
        }
    }

    /// <summary>
    /// Starts at location (0,0) with no policy or description, the same values OnShowNewClaim
    /// resets to. Because the field is readonly, handlers mutate this one instance and never
    /// replace it.
    /// </summary>
    private static readonly ClaimFormData currentForm = new ClaimFormData(new Claims.Location(0d, 0d), null, null);

    [ReflectedDefinition]
    public static FSharpAsync<Position> GetPosition(){
        // Turns the callback-based browser geolocation call into an async. Only the success
        // continuation is used, so the async completes only when the browser hands back a
        // position.
        return FSharpAsync.FromContinuations(FSharpFunc<Tuple<FSharpFunc<Position, Unit>, FSharpFunc<Exception, Unit>, FSharpFunc<OperationCanceledException, Unit>>, Unit>.FromConverter(conts => {
            FSharpFunc<Position, Unit> onOk = conts.Item1;
            Window.Self.Navigator.Geolocation.GetCurrentPosition(FSharpFunc<Position, Unit>.FromConverter(pos => {
                return onOk.Invoke(pos);
            }));
            // Null is the Unit result of the setup function; the position itself arrives later
            // through onOk.
            return null;
        }));
    }

    [ReflectedDefinition]
    public static FSharpAsync<Unit> LoadPolicies()
    {
        // Waits for the policy list from Policies.getPoliciesAsync, then renders it as a radio
        // group into the page.
        return ExtraTopLevelOperators.DefaultAsyncBuilder.Delay(FSharpFunc<Unit, FSharpAsync<Unit>>.FromConverter(unitVar => ExtraTopLevelOperators.DefaultAsyncBuilder.Bind(Policies.getPoliciesAsync(), FSharpFunc<FSharpList<Policies.Policy>, FSharpAsync<Unit>>.FromConverter(policies => {
            Element pchoicegroup = PolicyChoices(policies);
            // Replaces whatever is inside the #policychoice fieldset with the new radios. The
            // change handler attached to the fieldset in ClaimInputPage still catches their change
            // events as they bubble up.
            JQuery.Of("#policychoice").Html(pchoicegroup.Html);
            // Triggering create on the page's content area makes jQuery Mobile enhance the newly
            // inserted inputs; markup inserted after page creation is not styled otherwise.
            JQuery.Of("#newClaim").Children(":jqmData(role=content)").Trigger("create");
            return ExtraTopLevelOperators.DefaultAsyncBuilder.Zero();
        }))));
    }

    [ReflectedDefinition]
    public static ClaimFormData CurrentClaimForm
    {
        get
        {
            return currentForm;
        }
    }

    //HTML with interactions
    [ReflectedDefinition]
    public static Element ClaimInputPage()
    {
        // Filled at the step below the Save button with Cancel, the title and Save, in that order.
        Element pheaderNewClaim = Default.Tags.NewTag("div", new []{Default.HTML5.Attr.Data("role", "header"), Default.HTML5.Attr.Data("theme", "b")});

        Element cancelButton = Operators.op_MinusLess(Default.Tags.NewTag("a",
                new[] {Default.HRef("#"), Default.HTML5.Attr.Data("role", "button"), Default.HTML5.Attr.Data("icon", "delete"), Default.HTML5.Attr.Data("inline", "true")}),
                new[] {Default.Tags.Text("Cancel")});
        // OnClick takes a curried element-then-event function; both handlers ignore the arguments
        // they receive.
        EventsPervasives.OnClick(FSharpFunc<Element, FSharpFunc<MouseEvent, Unit>>.FromConverter(
            el => FSharpFunc<MouseEvent, Unit>.FromConverter(ev => OnClickCancel(el, ev)))).Invoke(cancelButton);
        Element h1 = Default.Tags.NewTag("h1", new[]{Default.Tags.Text("New Claim")});

        Element saveButton = Operators.op_MinusLess(Default.Tags.NewTag("a",
            new[] {Default.HRef("#"), Default.HTML5.Attr.Data("role", "button"), Default.HTML5.Attr.Data("icon", "check"), Default.HTML5.Attr.Data("inline", "true")}),
            new[] {Default.Tags.Text("Save")});
        EventsPervasives.OnClick(FSharpFunc<Element, FSharpFunc<MouseEvent, Unit>>.FromConverter(
            el => FSharpFunc<MouseEvent, Unit>.FromConverter(ev => OnClickSave(el, ev)))).Invoke(saveButton);

        pheaderNewClaim = Operators.op_MinusLess(pheaderNewClaim, new[]{cancelButton, h1, saveButton});

        Element pcontentNewClaim = Default.Tags.NewTag("div", new[]{Default.HTML5.Attr.Data("role", "content")});
        Element fpolicy = Default.Tags.NewTag("fieldset", new []{Default.HTML5.Attr.Data("role", "controlgroup"), Default.Id("policychoice")});
        // The change handler sits on the fieldset, so it fires for whichever radio inside it
        // changes; OnPolicyChange then reads the checked radio rather than the element passed in.
        EventsPervasives.OnChange(FSharpFunc<Element, Unit>.FromConverter(OnPolicyChange)).Invoke(fpolicy);

        // The location input is read-only; its text is written only through #locText by
        // OnShowNewClaim and LoadPoliciesAndPosition.
        Element fLocation = Operators.op_MinusLess(Default.Tags.NewTag("div", new[]{Default.HTML5.Attr.Data("role", "fieldcontain")}),
            new []
            {
                Operators.op_MinusLess(Default.Tags.NewTag("label", new[]{Default.Attr.For("locText")}), new[]{Default.Tags.Text("Location")}),
                Default.Tags.NewTag("input", new []
                {
                   Default.Id("locText"),
                   Default.Attr.Type("text"),
                   Default.Attr.ReadOnly("true"),
                   Default.Attr.Style("background:lightgray")
                })
            });

        Element descText = Default.Tags.NewTag("textarea", new []{Default.Id("descText")});
        // The change event fires when the textarea loses focus after an edit, not on each
        // keystroke.
        EventsPervasives.OnChange(FSharpFunc<Element, Unit>.FromConverter(OnDesc)).Invoke(descText);
        Element fDesc = Operators.op_MinusLess(Default.Tags.NewTag("div", new[]{Default.HTML5.Attr.Data("role", "fieldcontain")}),
            new []
            {
                Operators.op_MinusLess(Default.Tags.NewTag("label", new[]{Default.Attr.For("descText")}), new[]{Default.Tags.Text("Description")}),
                descText
            });

        Element container = Operators.op_MinusLess(pcontentNewClaim,
            new []
            {
                fpolicy,
                fLocation,
                fDesc
            });
        Element pNewClaim = Operators.op_MinusLess(Default.Tags.NewTag("div", new [] {Default.Id("newClaim"), Default.HTML5.Attr.Data("role", "page")}), new[]{pheaderNewClaim, container});

        // Two page-show handlers go onto the same page; the reset one is registered first, and
        // both test the forward direction.
        FSharpFunc<PageShowEvent, Unit> OnShowNew = FSharpFunc<PageShowEvent, Unit>.FromConverter(OnShowNewClaim);
        OnPageShow(OnShowNew).Invoke(pNewClaim);

        FSharpFunc<PageShowEvent, Unit> OnShowLoad = FSharpFunc<PageShowEvent, Unit>.FromConverter(LoadPoliciesAndPosition);
        OnPageShow(OnShowLoad).Invoke(pNewClaim);
        return pNewClaim;
    }

    [ReflectedDefinition]
    private static Element PolicyChoices(FSharpList<Policies.Policy> l){
        // Each policy becomes a radio and its label. All radios share the name pchoice, so only
        // one can be checked, and the id links the label to its radio. For example, policy Id "12"
        // gives id "p12" and value "12".
        Func<Policies.Policy, IEnumerable<Element>> pToControl = delegate (Policies.Policy p)
            {
                Element input = Default.Tags.NewTag("input", new[]
                    {
                        Default.Attr.Type("radio"), Default.Attr.Name("pchoice"),
                        Default.Id("p" + p.Id), Default.Attr.Value(p.Id)
                    });
                Element label = Operators.op_MinusLess(Default.Tags.NewTag("label", new[] {Default.Attr.For("p" + p.Id)}),
                    new[] {Default.Tags.Text(p.Type)});
                return new[] {input, label};
        };
        // The result is a div holding a legend, then the radio and label pairs, then an empty p.
        // An empty policy list yields just the legend and the p.
        return Operators.op_MinusLess(
            Default.Tags.NewTag("div", new IPagelet[] {}),
            Microsoft.FSharp.Core.Operators.op_Append(
                FSharpList<Element>.Cons(Default.Tags.NewTag("legend", new[]{Default.Tags.Text("Policy")}), FSharpList<Element>.Empty),
                Microsoft.FSharp.Core.Operators.op_Append(
                    SeqModule.ToList(l.SelectMany(pToControl)),
                    FSharpList<Element>.Cons(Default.Tags.NewTag("p", new IPagelet[] {}), FSharpList<Element>.Empty)))
            );
    }

    #region "HTML/UI events"

    [ReflectedDefinition]
    private static Unit OnClickCancel(Element _arg2, MouseEvent _arg1)
    {
        // Leaves currentForm untouched; it is cleared on the next forward show of the page.
        SiteCommon.Nav.transitionWith(SiteCommon.Nav.SlideLeft, JQuery.Of("#claims"));
        return null;
    }

    [ReflectedDefinition]
    private static Unit OnClickSave (Element _arg4, MouseEvent _arg3) {
        // Both options must be Some before anything is saved; a missing policy or description
        // falls through to the message dialog.
        FSharpOption<string> policySaved = CurrentClaimForm.PolicyId;
        FSharpOption<string> descSaved = CurrentClaimForm.Description;

        if (policySaved != null) {
            if (descSaved != null) {
                string id = policySaved.Value;
                string descVal = descSaved.Value;

                // The first and third claim fields are empty strings and the status is "open". The
                // location is whatever the form holds, which is still (0,0) if no position has
                // arrived yet.
                Claims.Claim claimSaved = new Claims.Claim("", id,"", descVal, CurrentClaimForm.Location, "open");
                Claims.saveClaim(claimSaved);

                SiteCommon.Nav.showNotification("New claim saved", "#claims");
                return null;
            }
        }

        // The text goes into a shared ref cell that the message dialog shows. The form is kept as
        // it is, so the user can complete it and save again.
        SiteCommon.ConfirmationState.g_msg.contents = "Policy and description are required";
        SiteCommon.Nav.transitionWith(SiteCommon.Nav.Pop, JQuery.Of("#messageDialog"));

        return null;
    }

    [ReflectedDefinition]
    private static Unit OnPolicyChange(Element d) {

        // The selector is not scoped to d or the fieldset, so Val returns the value of the first
        // checked radio anywhere in the document.
        object selpolicy = JQuery.Of("input[type=radio]:checked").Val();
        CurrentClaimForm.PolicyId = FSharpOption<string>.Some(FormatString(selpolicy));
        return null;
    }

    [ReflectedDefinition]
    private static Unit OnDesc(Element x){
        // A cleared text sets None again, so the save check refuses it as if nothing was typed.
        CurrentClaimForm.Description = x.Value == "" ? null : FSharpOption<string>.Some(x.Value);
        return null;
    }

    [ReflectedDefinition]
    private static Unit OnShowNewClaim(PageShowEvent p) {
        // Runs only when the page is shown with the navigation direction Forward; any other
        // direction keeps the form and fields as they were left, so returning to this page does
        // not wipe what was typed.
        if (SiteCommon.Nav.n_dir.contents.IsForward) {
            // Resets the shared form to its initial values so a previous claim's data cannot be
            // saved again.
            currentForm.Description = null;
            currentForm.PolicyId = null;
            currentForm.Location = new Claims.Location(0, 0);
            JQuery.Of("#descText").Val("");
            JQuery.Of("#locText").Val("getting location...");

            // Shows a busy indicator in the policy area while the policies are still loading.
            SiteCommon.ShowBusy(JQuery.Of("#policychoice"));
            return null;
        }
        else return null;
    }

    [ReflectedDefinition]
    private static Unit LoadPoliciesAndPosition(PageShowEvent p)
    {
        // Uses the same Forward test as OnShowNewClaim, so policies and position are fetched only on
        // the same page shows that reset the form; otherwise a stale or empty form could be filled
        // with fresh data.
        if (SiteCommon.Nav.n_dir.contents.IsForward)
        {
            FSharpAsync<Unit> t = LoadPolicies();
            // The policy load and the position lookup are started as two separate asyncs, so
            // neither waits for the other and they may finish in either order.
            FSharpAsync.Start(t, null);

            FSharpAsync<Unit> w = ExtraTopLevelOperators.DefaultAsyncBuilder.Delay(
                FSharpFunc<Unit, FSharpAsync<Unit>>.FromConverter(unitVar =>
                {
                    return ExtraTopLevelOperators.DefaultAsyncBuilder.Bind(GetPosition(),
                        FSharpFunc<Position, FSharpAsync<Unit>>.FromConverter((pos =>
                    {
                        Coordinates c = pos.Coords;
                        ClaimFormData f = CurrentClaimForm;
                        // Stores the coordinates in the shared form before showing them, so a Save
                        // after this point uses the real position.
                        f.Location = new Claims.Location(c.Latitude, c.Longitude);

                        string coordsTxt;
                        double lat = c.Latitude;
                        double lon = c.Longitude;
                        Tuple<double, double> t1 = new Tuple<double,double>(lat, lon);
                        object t2 = t1;
                        // If the tuple is IFormattable it is formatted with the invariant culture;
                        // otherwise plain ToString supplies the text.
                        if (t2 is IFormattable)
                            coordsTxt = ((IFormattable)t2).ToString(null, System.Globalization.CultureInfo.InvariantCulture);
                        else
                            coordsTxt = t2.ToString();
                        JQuery.Of("#locText").Val(coordsTxt);
                        return ExtraTopLevelOperators.DefaultAsyncBuilder.Zero();
                    })));
                }));
            FSharpAsync.Start(w, null);
            return null;

        } else return null;
    }

    #endregion
    /// <summary>
    /// Null gives an empty string. IFormattable values use the invariant culture, so 1.5 becomes
    /// "1.5" whatever the user's locale. Any other object uses its own ToString.
    /// </summary>
    private static string FormatString(object o)
    {
        if (o == null)
            return "";
        if ((o) is IFormattable)
            return ((IFormattable) o).ToString(null, System.Globalization.CultureInfo.InvariantCulture);
        else
            return o.ToString();
    }
}
