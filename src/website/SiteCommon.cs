/*
 * Builds shared jQuery Mobile page pieces and navigation helpers for a WebSharper client site.
 * OnShow, OnBeforeShow and OnCreate attach page lifecycle handlers to the body of a pagelet.
 * homeButton, dialogPage and notificationPage build elements whose click handlers call into Nav,
 * and the two dialog pages fill their heading from ConfirmationState.g_msg each time they are
 * shown. Nav keeps the previous page id and a direction in ref cells held by SiteValues:
 * transitionWith records the active page before changing page, and back returns to the recorded
 * page. MainPages and Direction are closed sets of cases whose equality, hashing and ordering use
 * only an integer tag.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using Microsoft.FSharp.Core;
using IntelliFactory.WebSharper;
using IntelliFactory.WebSharper.Html;
using IntelliFactory.WebSharper.Html.Events;
using IntelliFactory.WebSharper.JQuery;
using IntelliFactory.WebSharper.JQuery.Mobile;
using Unit = Microsoft.FSharp.Core.Unit;
using Element = IntelliFactory.WebSharper.Html.Element;
using Operators = IntelliFactory.WebSharper.Html.Operators;
using Default = IntelliFactory.WebSharper.Html.Default;
using H5 = IntelliFactory.WebSharper.Html.Default.HTML5;
using JQuery = IntelliFactory.WebSharper.JQuery.JQuery;
using Page = IntelliFactory.WebSharper.JQuery.Mobile.Page;


namespace Website
{
    [AutoOpen, CompilationMapping(SourceConstructFlags.Module)]
    public static partial class SiteCommon
    {
        /// <summary>
        /// Binds f to the jQuery Mobile page show event on the pagelet's Body element. The generic
        /// M lets any IPagelet be passed without a cast. The argument counts of 1 and 1 mark the
        /// method as curried, so F# callers can apply the handler first and the element later.
        /// </summary>
        [ReflectedDefinition, CompilationArgumentCounts(new int[] { 1, 1 })]
        public static void OnShow<M>(FSharpFunc<PageShowEvent, Unit> f, M e) where M : IPagelet
        {
            Page.Show.On(JQuery.Of(e.Body), f);
        }

        /// <summary>
        /// Works like OnShow but uses the before-show event, so a handler can change page content
        /// before the page becomes visible.
        /// </summary>
        [ReflectedDefinition, CompilationArgumentCounts(new int[] { 1, 1 })]
        public static void OnBeforeShow<M>(FSharpFunc<PageShowEvent, Unit> f, M e) where M : IPagelet
        {
            Page.BeforeShow.On(JQuery.Of(e.Body), f);
        }

        /// <summary>
        /// Uses the page create event, whose handler receives a plain jQuery Event instead of a
        /// PageShowEvent.
        /// </summary>
        [ReflectedDefinition, CompilationArgumentCounts(new int[] { 1, 1 })]
        public static void OnCreate<M>(FSharpFunc<IntelliFactory.WebSharper.JQuery.Event, Unit> f, M e) where M : IPagelet
        {
            Page.Create.On(JQuery.Of(e.Body), f);
        }

        /// <summary>
        /// Builds a small icon-only anchor button with the home icon. A click moves to the element
        /// with id "policies" with the Pop transition. Because this goes through transitionWith,
        /// the current page id is stored as the previous page unless the current page is already
        /// "policies".
        /// </summary>
        [ReflectedDefinition]
        public static Element homeButton()
        {
            // The jQuery Mobile data attributes style the anchor. With iconpos "notext" the button
            // shows only its icon, so the anchor gets no text child.
            Element a = Default.Tags.NewTag("a", new IPagelet[] { 
                                H5.Attr.Data("role", "button"),
                                H5.Attr.Data("icon", "home"),
                                H5.Attr.Data("mini", "true"),
                                H5.Attr.Data("iconpos", "notext")
                    });

            // OnClick takes a curried Element to MouseEvent handler and returns a function that
            // attaches it to an element. Nothing is bound until that function is invoked on the
            // anchor below.
            FSharpFunc<Element,Unit> homeClick = EventsPervasives.OnClick<Element>(
                            FSharpFunc<Element, FSharpFunc<MouseEvent, Unit>>.FromConverter(
                            delegate(Element w)
                            {
                                return FSharpFunc<MouseEvent, Unit>.FromConverter(
                                    delegate(MouseEvent e)
                                    {
                                        // The "#policies" selector is evaluated when the click
                                        // happens, not when the button is built, so that page must
                                        // be in the DOM by then.
                                        Nav.transitionWith(Nav.Pop, JQuery.Of("#policies"));
                                        // Returning null is how the delegate yields the F# unit
                                        // value.
                                        return null;
                                    });
                            }));

            // Attaches the click handler to this anchor. Without this call the button would render
            // but do nothing.
            homeClick.Invoke(a);

            return a;
            
        }


        /// <summary>
        /// Builds a jQuery Mobile page with id "messageDialog". It holds a heading with id
        /// "messageText" and a Close button that calls Nav.back. Each time the page is shown, the
        /// heading text is replaced with the current value of ConfirmationState.g_msg.
        /// </summary>
        [ReflectedDefinition]
        public static Element dialogPage()
        {
            Element pageDiv = Default.Tags.NewTag("div", new IPagelet[] { 
                                H5.Attr.Data("role", "page"),
                                Default.Id("messageDialog"),
                                H5.Attr.Data("theme", "e")
                    });

            // op_MinusLess appends the given children to the element. The "..." text stays in the
            // heading until the show handler overwrites it.
            Element heading = Operators.op_MinusLess(Default.Tags.NewTag("h1", new IPagelet[] { 
                                                Default.Id("messageText") 
                                        }), new IPagelet[] {
                                                Default.Tags.Text("...")

                                        });

            Element a = Operators.op_MinusLess(Default.Tags.NewTag("a", new IPagelet[] { 
                                                        H5.Attr.Data("role", "button"),
                                                        H5.Attr.Data("icon", "back") 
                                                    }), new IPagelet[] {
                                                        Default.Tags.Text("Close")
                                                });

            // Close calls Nav.back. back changes page only when a previous page id has been
            // recorded, so with none recorded a click leaves the dialog open.
            FSharpFunc<Element, Unit> closeClick = EventsPervasives.OnClick<Element>(
                    FSharpFunc<Element, FSharpFunc<MouseEvent, Unit>>.FromConverter(
                    delegate(Element w)
                    {
                        return FSharpFunc<MouseEvent, Unit>.FromConverter(
                            delegate(MouseEvent e)
                            {
                                Nav.back();
                                return null;
                            });
                    }));
            closeClick.Invoke(a);

            // Children are appended in this order, so the heading renders above the button.
            Element page = Operators.op_MinusLess(pageDiv, new Element[] { heading, a });

            // g_msg is read when the show event fires, not when the page is built. A message
            // written before navigating here appears, but one written while the page is already
            // visible shows only on the next show.
            FSharpFunc<PageShowEvent, Unit> showMessage = FSharpFunc<PageShowEvent, Unit>.FromConverter(delegate(PageShowEvent p)
            {
                // The heading is found by id through a document-wide selector. jQuery's text
                // setter inserts the message as literal text, so any markup in it is shown rather
                // than parsed.
                JQuery.Of("#messageText").Text(ConfirmationState.g_msg.contents);
                return null;
            });

            // The handler is registered on the page's own body element, so it fires only when this
            // page is shown.
            SiteCommon.OnShow<Element>(showMessage, page);

            return page;
        }

        /// <summary>
        /// Builds a page with id "notificationDialog" that has the same shape as dialogPage. The
        /// heading id is "notificationMessage" and an Ok button with a check icon replaces Close.
        /// It also reads ConfirmationState.g_msg on show.
        /// </summary>
        [ReflectedDefinition]
        public static Element notificationPage()
        {
            Element pageDiv = Default.Tags.NewTag("div", new IPagelet[] { 
                                H5.Attr.Data("role", "page"),
                                Default.Id("notificationDialog"),
                                H5.Attr.Data("theme", "e")
                    });

            Element heading = Operators.op_MinusLess(Default.Tags.NewTag("h1", new IPagelet[] { 
                                                Default.Id("notificationMessage") 
                                        }), new IPagelet[] {
                                                Default.Tags.Text("...")

                                        });

            Element a = Operators.op_MinusLess(Default.Tags.NewTag("a", new IPagelet[] { 
                                                        H5.Attr.Data("role", "button"),
                                                        H5.Attr.Data("icon", "check") 
                                                }), new IPagelet[] {
                                                        Default.Tags.Text("Ok")
                                                });

            // The Ok button hands closing to Nav.notificationClose instead of Nav.back.
            FSharpFunc<Element, Unit> okClick = EventsPervasives.OnClick<Element>(
                FSharpFunc<Element, FSharpFunc<MouseEvent, Unit>>.FromConverter(
                delegate(Element w)
                {
                    return FSharpFunc<MouseEvent, Unit>.FromConverter(
                        delegate(MouseEvent e)
                        {
                            Nav.notificationClose();
                            return null;
                        });
                }));

            okClick.Invoke(a);

            // As in dialogPage, the heading comes before the button.
            Element page = Operators.op_MinusLess(pageDiv, new Element[] { heading, a });

            FSharpFunc<PageShowEvent, Unit> showMessage = FSharpFunc<PageShowEvent, Unit>.FromConverter(
                delegate(PageShowEvent p)
                {
                    // This reads the same g_msg cell as dialogPage, so both pages show whatever
                    // message was last written there.
                    JQuery.Of("#notificationMessage").Text(ConfirmationState.g_msg.contents);
                    return null;
                });

            SiteCommon.OnShow<Element>(showMessage, page);

            return page;

        }


        /// <summary>
        /// A union of four cases, Policies, Claims, Billing and ContactUs. Each case is one shared
        /// instance marked by _tag 0 to 3. Equality, hashing and comparison look only at the tag,
        /// so ordering follows declaration order.
        /// </summary>
        [Serializable]
        [StructLayout(LayoutKind.Auto, CharSet = CharSet.Auto)]
        [CompilationMapping(SourceConstructFlags.SumType)]
        [DebuggerDisplay("{__DebugDisplay(),nq}")]
        public class MainPages : IEquatable<MainPages>, IStructuralEquatable, IComparable<MainPages>, IComparable, IStructuralComparable
        {
            /// <summary>
            /// Holds 0 for Policies, 1 for Claims, 2 for Billing and 3 for ContactUs. It is set
            /// only by the internal constructor.
            /// </summary>
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            internal readonly int _tag;

            [DebuggerBrowsable(DebuggerBrowsableState.Never), DebuggerNonUserCode]
            public int Tag
            {
                [DebuggerNonUserCodeAttribute]
                get { return _tag; }
            }

            /// <summary>
            /// Each case is created once and returned by its property, so instances obtained
            /// through the properties are also equal by reference.
            /// </summary>
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            internal static readonly MainPages _unique_Policies = new MainPages(0);
            [DebuggerNonUserCode, DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public static MainPages Policies { [CompilationMapping(SourceConstructFlags.UnionCase, 0)] get { return MainPages._unique_Policies; } }
            [DebuggerBrowsable(DebuggerBrowsableState.Never), DebuggerNonUserCode]
            public bool IsPolicies { [DebuggerNonUserCode] get { return Tag == 0; } }

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            internal static readonly MainPages _unique_Claims = new MainPages(1);
            [DebuggerNonUserCode, DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public static MainPages Claims { [CompilationMapping(SourceConstructFlags.UnionCase, 1)] get { return MainPages._unique_Claims; } }
            [DebuggerNonUserCode, DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public bool IsClaims { [DebuggerNonUserCode] get { return Tag == 1; } }

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            internal static readonly MainPages _unique_Billing = new MainPages(2);

            [DebuggerNonUserCode, DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public static MainPages Billing { [CompilationMapping(SourceConstructFlags.UnionCase, 2)] get { return MainPages._unique_Billing; } }
            [DebuggerNonUserCode, DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public bool IsBilling { [DebuggerNonUserCode] get { return Tag == 2; } }

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            internal static readonly MainPages _unique_ContactUs = new MainPages(3);
            [DebuggerNonUserCode, DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public static MainPages ContactUs { [CompilationMapping(SourceConstructFlags.UnionCase, 3)] get { return MainPages._unique_ContactUs; } }

            [DebuggerBrowsable(DebuggerBrowsableState.Never), DebuggerNonUserCode]
            public bool IsContactUs { [DebuggerNonUserCode] get { return Tag == 3; } }
            
            /// <summary>
            /// Accepts any integer. In this code only the four static case fields call it, with
            /// tags 0 to 3.
            /// </summary>
            [DebuggerNonUserCode]
            internal MainPages(int _tag)
            {
                this._tag = _tag;
            }

            /// <summary>
            /// Formats the value with the F# "%+0.8A" specifier so the debugger shows the case
            /// name.
            /// </summary>
            [SpecialName, DebuggerNonUserCode]
            internal object __DebugDisplay()
            {
                return ExtraTopLevelOperators.PrintFormatToString<FSharpFunc<MainPages, string>>(new PrintfFormat<FSharpFunc<MainPages, string>, Unit, string, string, string>("%+0.8A")).Invoke(this);
            }

            /// <summary>
            /// A null argument sorts before any instance and returns 1. Otherwise the result is the
            /// tag difference, so Claims (1) against ContactUs (3) gives -2, and equal tags give 0.
            /// </summary>
            public int CompareTo(MainPages obj)
            {
                if (this != null)
                {
                    if (obj != null)
                    {
                        int tag = this._tag;
                        int num2 = obj._tag;
                        if (tag == num2)
                        {
                            return 0;
                        }
                        return (tag - num2);
                    }
                    return 1;
                }
                if (obj != null)
                {
                    return -1;
                }
                return 0;
            }

            /// <summary>
            /// Casts and delegates to the typed overload. A null argument stays null and yields 1,
            /// while an object of another type makes the cast throw InvalidCastException.
            /// </summary>
            public int CompareTo(object obj)
            {
                return this.CompareTo((MainPages)obj);
            }

            /// <summary>
            /// The comparer is not consulted. The result is the same tag-based ordering as the
            /// typed CompareTo.
            /// </summary>
            public int CompareTo(object obj, IComparer comp)
            {
                MainPages objA = (MainPages)obj;
                if (this != null)
                {
                    if (objA != null)
                    {
                        int tag = this._tag;
                        int num2 = objA._tag;
                        if (tag == num2)
                        {
                            return 0;
                        }
                        return (tag - num2);
                    }
                    return 1;
                }
                if (objA != null)
                {
                    return -1;
                }
                return 0;
            }

            /// <summary>
            /// For the four cases the hash equals the tag (0 to 3). Any other tag falls through to
            /// 0.
            /// </summary>
            public int GetHashCode(IEqualityComparer comp)
            {
                if (this != null)
                {
                    switch (this.Tag)
                    {
                        case 0:
                            return 0;

                        case 1:
                            return 1;

                        case 2:
                            return 2;

                        case 3:
                            return 3;
                    }
                    return 0;
                }
                return 0;
            }

            /// <summary>
            /// Delegates to the comparer overload using F#'s generic equality comparer, which that
            /// overload does not use because it switches on the tag.
            /// </summary>
            public sealed override int GetHashCode()
            {
                return this.GetHashCode(LanguagePrimitives.GenericEqualityComparer);
            }

            /// <summary>
            /// Returns true only when obj is a MainPages with the same tag. A null argument or
            /// another type gives false.
            /// </summary>
            public bool Equals(object obj, IEqualityComparer comp)
            {
                if (this != null)
                {
                    MainPages objA = obj as MainPages;
                    if (objA != null)
                    {
                        int tag = this._tag;
                        int num2 = objA._tag;
                        return (tag == num2);
                    }
                    return false;
                }
                return (obj == null);
            }

            /// <summary>
            /// Two instances are equal when their tags match, and a null argument returns false.
            /// </summary>
            public bool Equals(MainPages obj)
            {
                if (this != null)
                {
                    if (obj != null)
                    {
                        int tag = this._tag;
                        int num2 = obj._tag;
                        return (tag == num2);
                    }
                    return false;
                }
                return (obj == null);
            }

            /// <summary>
            /// Converts with an as-cast, so any non-MainPages value, including null, returns false
            /// before the typed Equals is reached.
            /// </summary>
            public sealed override bool Equals(object obj)
            {
                MainPages objA = obj as MainPages;
                if (objA != null)
                {
                    return this.Equals(objA);
                }
                return false;
            }

        }

        [CompilationMapping(SourceConstructFlags.Module), ReflectedDefinition]
        public static partial class Nav
        {
            /// <summary>
            /// An option-wrapped change-page config read from SiteValues.slideRight. It is passed
            /// to transitionWith to choose the slide-right transition.
            /// </summary>
            [CompilationMapping(SourceConstructFlags.Value)]
            public static FSharpOption<ChangePageConfig> SlideRight
            {
                get
                {
                    return SiteValues.slideRight;
                }
            }
            /// <summary>
            /// The internal config behind the slide transitions. The setter writes straight through
            /// to SiteValues.slideRightConfig.
            /// </summary>
            [CompilationMapping(SourceConstructFlags.Value)]
            internal static ChangePageConfig SlideRightConfig
            {
                get
                {
                    return SiteValues.slideRightConfig;
                }
                set
                {
                    SiteValues.slideRightConfig = value;
                }
            }
            /// <summary>
            /// The slide-left counterpart of SlideRight, read from SiteValues.slideLeft.
            /// </summary>
            [CompilationMapping(SourceConstructFlags.Value)]
            public static FSharpOption<ChangePageConfig> SlideLeft
            {
                get
                {
                    return SiteValues.slideLeft;
                }
            }
            /// <summary>
            /// The setter writes straight through to SiteValues.slideLeftConfig.
            /// </summary>
            [CompilationMapping(SourceConstructFlags.Value)]
            internal static ChangePageConfig SlideLeftConfig
            {
                get
                {
                    return SiteValues.slideLeftConfig;
                }
                set
                {
                    SiteValues.slideLeftConfig = value;
                }
            }
            /// <summary>
            /// The option-wrapped Pop transition config. homeButton uses it when returning to the
            /// policies page.
            /// </summary>
            [CompilationMapping(SourceConstructFlags.Value)]
            public static FSharpOption<ChangePageConfig> Pop
            {
                get
                {
                    return SiteValues.pop;
                }
            }
            /// <summary>
            /// The setter writes straight through to SiteValues.popConfig.
            /// </summary>
            [CompilationMapping(SourceConstructFlags.Value)]
            internal static ChangePageConfig PopConfig
            {
                get
                {
                    return SiteValues.popConfig;
                }
                set
                {
                    SiteValues.popConfig = value;
                }
            }


            /// <summary>
            /// A shared ref cell with the id of the page that was active before the last
            /// transitionWith to a different page. back treats an empty string as no previous page.
            /// </summary>
            [CompilationMapping(SourceConstructFlags.Value)]
            internal static FSharpRef<string> n_prev
            {
                get
                {
                    return SiteValues.prevPage;
                }
            }
            /// <summary>
            /// A shared ref cell with the last navigation direction. transitionWith sets it to
            /// Forward when the page changes, and back sets it to Back.
            /// </summary>
            [CompilationMapping(SourceConstructFlags.Value)]
            internal static FSharpRef<SiteCommon.Nav.Direction> n_dir
            {
                get
                {
                    return SiteValues.direction;
                }
            }

            #region transitionWith

            /// <summary>
            /// Reads the target's id and the active page's id. When they differ, it stores the
            /// active id in n_prev and sets n_dir to Forward. It then always changes page, with the
            /// given config or the default transition. For example, from active "claims" to target
            /// "#policies", n_prev becomes "claims". When the target is already active, the stored
            /// state is left unchanged but ChangePage is still called.
            /// </summary>
            [CompilationArgumentCounts(new int[] { 1, 1 })]
            public static void transitionWith(FSharpOption<ChangePageConfig> txnOpt, JQuery p)
            {
                string pId = p.Attr("id");
                string currId = Mobile.Instance.ActivePage.Attr("id");
                // The static string.Equals compares values and accepts null on either side, so a
                // missing id attribute does not throw here.
                if (!string.Equals(pId, currId))
                {
                    SiteCommon.Nav.n_prev.contents = currId;
                    SiteCommon.Nav.n_dir.contents = SiteCommon.Nav.Direction.Forward;
                }
                // The F# None option is represented as null, so a null txnOpt means no config was
                // given and the default transition is used.
                if (txnOpt == null)
                {
                    Mobile.Instance.ChangePage(p);
                    return;
                }
                Mobile.Instance.ChangePage(p, txnOpt.Value);
            }

            #endregion


            #region back

            /// <summary>
            /// Goes back to the page recorded in n_prev by building a "#id" selector, for example
            /// "claims" becomes "#claims". It uses no transition config. It does not clear or
            /// change n_prev, so a second call goes to the same page again.
            /// </summary>
            internal static void back()
            {
                // An empty n_prev means no page has been recorded, and in that case nothing
                // happens.
                if (!string.Equals(SiteCommon.Nav.n_prev.contents, ""))
                {
                    SiteCommon.Nav.n_dir.contents = SiteCommon.Nav.Direction.Back;
                    Mobile.Instance.ChangePage(JQuery.Of("#" + SiteCommon.Nav.n_prev.contents));

                }
            }

            #endregion


            /// <summary>
            /// A two-case union, Forward (tag 0) and Back (tag 1). Equality, hashing and ordering
            /// are based on the tag, as in MainPages.
            /// </summary>
            [Serializable]
            [StructLayout(LayoutKind.Auto, CharSet = CharSet.Auto)]
            [CompilationMapping(SourceConstructFlags.SumType)]
            [DebuggerDisplay("{__DebugDisplay(),nq}")]
            public class Direction : IEquatable<Direction>, IStructuralEquatable, IComparable<Direction>, IComparable, IStructuralComparable
            {
                [DebuggerBrowsable(DebuggerBrowsableState.Never)]
                internal readonly int _tag;

                [DebuggerBrowsable(DebuggerBrowsableState.Never), DebuggerNonUserCode]
                public int Tag
                {
                    [DebuggerNonUserCode]
                    get { return _tag; }
                }

                /// <summary>
                /// Forward and Back are created once each and returned by their properties.
                /// </summary>
                [DebuggerBrowsable(DebuggerBrowsableState.Never)]
                internal static readonly Direction _unique_Forward = new Direction(0);

                [DebuggerBrowsable(DebuggerBrowsableState.Never)]
                [DebuggerNonUserCode]
                public static SiteCommon.Nav.Direction Forward { [CompilationMapping(SourceConstructFlags.UnionCase, 0)] get { return Direction._unique_Forward; } }

                [DebuggerBrowsable(DebuggerBrowsableState.Never), DebuggerNonUserCode]
                public bool IsForward { [DebuggerNonUserCode] get { return Tag == 0; } }

                [DebuggerBrowsable(DebuggerBrowsableState.Never)]
                internal static readonly Direction _unique_Back = new Direction(1);
                [DebuggerBrowsable(DebuggerBrowsableState.Never), DebuggerNonUserCode]
                public static SiteCommon.Nav.Direction Back { [CompilationMapping(SourceConstructFlags.UnionCase, 1)] get { return Direction._unique_Back; } }
                [DebuggerBrowsable(DebuggerBrowsableState.Never), DebuggerNonUserCode]
                public bool IsBack { [DebuggerNonUserCode] get { return Tag == 1; } }
                /// <summary>
                /// Accepts any integer. In this code only the two case fields call it.
                /// </summary>
                [DebuggerNonUserCode]
                internal Direction(int _tag)
                {
                    this._tag = _tag;
                }

                /// <summary>
                /// Formats the value with F# "%+0.8A" for the debugger display.
                /// </summary>
                [DebuggerNonUserCode,SpecialName]
                internal object __DebugDisplay()
                {
                    return ExtraTopLevelOperators.PrintFormatToString<FSharpFunc<Direction, string>>(new PrintfFormat<FSharpFunc<Direction, string>, Unit, string, string>("%+0.8A")).Invoke(this);
                }

                /// <summary>
                /// A null argument sorts first. Otherwise the result is the tag difference, so
                /// Forward compared with Back gives -1.
                /// </summary>
                public int CompareTo(Direction obj)
                {
                    if (this != null)
                    {
                        if (obj != null)
                        {
                            int tag = this._tag;
                            int num2 = obj._tag;
                            if (tag == num2)
                            {
                                return 0;
                            }
                            return (tag - num2);
                        }
                        return 1;
                    }
                    if (obj != null)
                    {
                        return -1;
                    }
                    return 0;
                }

                /// <summary>
                /// Casts and delegates. An object of another type throws InvalidCastException,
                /// while null yields 1.
                /// </summary>
                public int CompareTo(object obj)
                {
                    return this.CompareTo((Direction)obj);
                }

                /// <summary>
                /// The comparer argument is not consulted. The ordering is the same tag difference
                /// as the typed overload.
                /// </summary>
                public int CompareTo(object obj, IComparer comp)
                {
                    Direction objA = (Direction)obj;
                    if (this != null)
                    {
                        if (objA != null)
                        {
                            int tag = this._tag;
                            int num2 = objA._tag;
                            if (tag == num2)
                            {
                                return 0;
                            }
                            return (tag - num2);
                        }
                        return 1;
                    }
                    if (objA != null)
                    {
                        return -1;
                    }
                    return 0;
                }

                /// <summary>
                /// Returns 0 for tag 0 (Forward) and 1 for every other tag.
                /// </summary>
                public int GetHashCode(IEqualityComparer comp)
                {
                    if (this != null)
                    {
                        if (this.Tag == 0)
                        {
                            return 0;
                        }
                        return 1;
                    }
                    return 0;
                }

                public sealed override int GetHashCode()
                {
                    return this.GetHashCode(LanguagePrimitives.GenericEqualityComparer);
                }

                /// <summary>
                /// Returns true only for a Direction with the same tag. A null argument or another
                /// type gives false.
                /// </summary>
                public bool Equals(object obj, IEqualityComparer comp)
                {
                    if (this != null)
                    {
                        Direction objA = obj as Direction;
                        if (objA != null)
                        {
                            int tag = this._tag;
                            int num2 = objA._tag;
                            return (tag == num2);
                        }
                        return false;
                    }
                    return (obj == null);
                }

                /// <summary>
                /// Two instances are equal when their tags match, and a null argument returns
                /// false.
                /// </summary>
                public bool Equals(Direction obj)
                {
                    if (this != null)
                    {
                        if (obj != null)
                        {
                            int tag = this._tag;
                            int num2 = obj._tag;
                            return (tag == num2);
                        }
                        return false;
                    }
                    return (obj == null);
                }

                /// <summary>
                /// The as-cast turns any non-Direction argument, including null, into a false
                /// result.
                /// </summary>
                public sealed override bool Equals(object obj)
                {
                    Direction objA = obj as Direction;
                    if (objA != null)
                    {
                        return this.Equals(objA);
                    }
                    return false;
                }
            }

        }

        /// <summary>
        /// Exposes four string ref cells kept in SiteValues. Each getter returns the same cell
        /// every time, so writing its contents is seen by every reader, including the show handlers
        /// above.
        /// </summary>
        [ReflectedDefinition, CompilationMapping(SourceConstructFlags.Module)] 
        public static class ConfirmationState
        {
            /// <summary>
            /// Returns the shared SiteValues.yes cell. Callers read or write its contents rather
            /// than replacing the cell.
            /// </summary>
            [CompilationMapping(SourceConstructFlags.Value)]
            public static FSharpRef<string> g_yes
            {
                get { return SiteValues.yes; }
            }

            [CompilationMapping(SourceConstructFlags.Value)]
            public static FSharpRef<string> g_no
            {
                get { return SiteValues.no; }
            }

            /// <summary>
            /// dialogPage and notificationPage read this cell when they are shown, so its contents
            /// must be set before navigating to either page.
            /// </summary>
            [CompilationMapping(SourceConstructFlags.Value)]
            public static FSharpRef<string> g_msg
            {
                get { return SiteValues.msg; }
            }

            /// <summary>
            /// Returns the shared SiteValues.next cell, which follows the same shared-cell rule as
            /// the other properties here.
            /// </summary>
            [CompilationMapping(SourceConstructFlags.Value)]
            public static FSharpRef<string> g_next
            {
                get { return SiteValues.next; }
            }

        }
        
    }
}
