using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Text.RegularExpressions;
using Tests.Shared;
using Xunit;

namespace Website.Tests
{
    /// <summary>The company site's back office (admin/), logged in through admin/index.aspx.</summary>
    [Collection("website")]
    public class CompanySiteAdminTests
    {
        /// <summary>
        /// Each test logs in afresh as admin. The result is the cookie header value sent with every
        /// admin request; Login gives null when refused.
        /// </summary>
        readonly WebsiteFixture site;
        readonly string login;
        public CompanySiteAdminTests(WebsiteFixture site) { this.site = site; login = site.Login("admin", "admin"); }

        string Get(string url) => site.Send(HttpMethod.Get, url, login, null);
        string Post(string url, params (string, string)[] fields) => site.PostBack(url, login, fields);
        /// <summary>
        /// Posts the page's form back with __EVENTTARGET set to a link's id, the way the lists'
        /// next and previous links page.
        /// </summary>
        string Next(string url, string html, string target) => site.Post(url, login, html, ("__EVENTTARGET", target));
        /// <summary>
        /// Takes the digits of the first edit link after the cell holding text, or an empty string
        /// when there is none. Without Singleline, '.' stops at a newline, so the cell and the link
        /// must be on one line of the HTML.
        /// </summary>
        static string IdOf(string html, string text, string link) =>
            Regex.Match(html, Regex.Escape(text) + "</td>.*?" + Regex.Escape(link) + "(\\d+)").Groups[1].Value;

        [Fact]
        public void LoginLeadsToTheMenuAndAWrongPasswordIsRefused()
        {
            Assert.NotNull(login);
            Assert.Contains("href=\"ManagerNewsCls.aspx\"", Get("admin/main.html"));
            Assert.Null(site.Login("admin", "wrong"));
            Assert.StartsWith("<script>alert('用户名或密码错误!');</script>", site.PostBack("admin/index.aspx", null, ("username", "admin"), ("pwd", "wrong")));
        }

        [Fact]
        public void AdminPageWithoutLoginIsRefusedBeforeItActs()
        {
            var html = site.Send(HttpMethod.Get, "admin/managerCard.aspx?action=del&ID=1", null, null);
            Assert.StartsWith("<script>alert('请登录');history.back();</script>", html);
            // The alert ends the response: no list is rendered.
            Assert.DoesNotContain("<table>", html);
            // Card 1 still shows, so the delete in the refused request never ran.
            Assert.Contains("2015年获评高新技术企业。", Get("Card.aspx?ID=1"));
        }

        [Fact]
        public void AdminsAreAddedEditedListedAndDeleted()
        {
            Post("admin/ManagerAdminOP.aspx", ("txtUserName", "clerk"), ("txtPwd", "pw1"), ("Button1", "保存"));
            var id = IdOf(Get("admin/managerAdmin.aspx"), "<td>clerk", "ManagerAdminOP.aspx?action=edit&amp;id=");
            Post($"admin/ManagerAdminOP.aspx?action=edit&id={id}", ("txtUserName", "clerk2"), ("txtPwd", "pw2"), ("Button1", "保存"));
            Assert.NotNull(site.Login("clerk2", "pw2"));
            Get($"admin/managerAdmin.aspx?action=del&ID={id}");
            Assert.DoesNotContain("clerk", Get("admin/managerAdmin.aspx"));
            // Once deleted, the account can no longer log in.
            Assert.Null(site.Login("clerk2", "pw2"));
        }

        [Fact]
        public void CardsArePagedTwoAPageAddedEditedAndDeleted()
        {
            // Two cards a page: the seeded ones fill page 1, so the new third card can only be on
            // page 2.
            Post("admin/ManagerCardOP.aspx", ("txtTitle", "Third card"), ("txtContent", "Third text"), ("Button1", "保存"));
            var first = Get("admin/managerCard.aspx");
            Assert.Contains("<td>诚信单位</td>", first);
            Assert.DoesNotContain("Third card", first);
            var second = Next("admin/managerCard.aspx", first, "LinkN");
            Assert.Contains("<span id=\"LabNo\">2</span>", second);
            var id = IdOf(second, "<td>Third card", "ManagerCardOP.aspx?action=edit&amp;id=");
            // Next on the last page stays on page 2.
            var last = Next("admin/managerCard.aspx", second, "LinkN");
            Assert.Contains("<span id=\"LabNo\">2</span>", last);
            Assert.Contains("Third card", last);
            var back = Next("admin/managerCard.aspx", last, "LinkP");
            Assert.Contains("<span id=\"LabNo\">1</span>", back);
            // Previous on page 1 stays on page 1.
            Assert.Contains("<td>诚信单位</td>", Next("admin/managerCard.aspx", back, "LinkP"));

            Post($"admin/ManagerCardOP.aspx?action=edit&id={id}", ("txtTitle", "Third card"), ("txtContent", "Edited text"), ("Button1", "保存"));
            Assert.Contains("Edited text", Get($"Card.aspx?ID={id}"));
            Get($"admin/managerCard.aspx?action=del&ID={id}");
            Assert.Contains("没有找到文章。", Get($"Card.aspx?ID={id}"));
        }

        [Fact]
        public void SettingsAreSavedOnlyWhenAllSixFieldsAreFilled()
        {
            (string, string)[] Fields(string name, string fax) => new[] { ("TxtTitle", "某某科技有限公司"), ("TxtName", name),
                ("TxtAddr", "某市某区某路1号"), ("TxtPhone", "010-12345678"), ("TxtMail", "info@example.com"), ("TxtFax", fax), ("Button1", "保存") };
            // A fax of one space counts as unfilled, so nothing is saved and the contact page
            // keeps the old name.
            Assert.DoesNotContain("修改成功", Post("admin/managerCfg.aspx", Fields("Other Co", " ")));
            Assert.Contains("<span id=\"ctl00_LabName\">某某科技有限公司</span>", Get("Contact.aspx"));
            Assert.Contains("修改成功", Post("admin/managerCfg.aspx", Fields("Other Co", "010-1")));
            Assert.Contains("<span id=\"ctl00_LabName\">Other Co</span>", Get("Contact.aspx"));
            Assert.Contains("value=\"Other Co\"", Get("admin/managerCfg.aspx"));
            // Puts the shared company name back for the other tests of the collection.
            Post("admin/managerCfg.aspx", Fields("某某科技有限公司", "010-12345679"));
        }

        [Theory]
        [InlineData("admin/ManagerJJ.aspx", "Company.aspx")]
        [InlineData("admin/ManagerLX.aspx", "Contact.aspx")]
        public void IntroductionAndContactTextAreEditedAndShown(string editor, string page)
        {
            // The editor keeps its HTML encoded in the hidden 'source' field. Decoding gives the
            // stored text, which is written back at the end.
            var old = WebUtility.HtmlDecode(Regex.Match(Get(editor), "name=\"source\" id=\"source\" type=\"hidden\" value=\"([^\"]*)\"").Groups[1].Value);
            Assert.StartsWith("<p>", old);
            // The saved text is echoed, HTML-encoded, ahead of the page's doctype.
            Assert.StartsWith("&lt;p&gt;Edited &lt;b&gt;text&lt;/b&gt;&lt;/p&gt;<!DOCTYPE", Post(editor, ("source", "<p>Edited <b>text</b></p>")));
            Assert.Contains("<p>Edited <b>text</b></p>", Get(page));
            Post(editor, ("source", old));
        }

        [Fact]
        public void NewsAreAddedEditedListedAndDeleted()
        {
            Post("admin/ManagerNewsOP.aspx", ("txtTitle", "Fresh news"), ("txtContent", "<p>fresh</p>"), ("Button1", "保存"));
            // The seeded items fill the first page, so the new item is looked for on the next one.
            var id = IdOf(Next("admin/ManagerNews.aspx", Get("admin/ManagerNews.aspx"), "LinkN"), "<td>Fresh news", "ManagerNewsOP.aspx?action=edit&amp;id=");
            Post($"admin/ManagerNewsOP.aspx?action=edit&id={id}", ("txtTitle", "Edited news"), ("txtContent", "<p>edited</p>"), ("Button1", "保存"));
            var item = Get($"NewsDetails.aspx?ID={id}");
            Assert.Contains("<p>edited</p>", item);
            Assert.Contains($"<a href='NewsDetails.aspx?ID={id}'>Edited news</a>", item);
            // Honor.aspx lists titles followed by &nbsp;, and a news item must not appear there.
            Assert.DoesNotContain("Edited news&nbsp;", Get("Honor.aspx"));
            Get($"admin/ManagerNews.aspx?action=del&ID={id}");
            Assert.DoesNotContain("Edited news", Get("index.aspx"));
        }

        [Theory]
        [InlineData("ManagerNewsCls.aspx", "ManagerNewsClsOP.aspx")]
        [InlineData("ManagerPicCls.aspx", "ManagerPicClsOP.aspx")]
        public void ClassesAreAddedEditedListedAndDeleted(string list, string op)
        {
            // Saving answers with a script that sends the browser back to the list.
            Assert.Contains($"location.href='{list}'", Post("admin/" + op, ("txtcls", "Class A"), ("Button1", "保存")));
            var id = IdOf(Next("admin/" + list, Get("admin/" + list), "LinkN"), "<td>Class A", op + "?action=edit&amp;id=");
            Assert.Contains("value=\"Class A\"", Get($"admin/{op}?action=edit&id={id}"));
            Post($"admin/{op}?action=edit&id={id}", ("txtcls", "Class B"), ("Button1", "保存"));
            Assert.Contains("<td>Class B</td>", Next("admin/" + list, Get("admin/" + list), "LinkN"));
            Get($"admin/{list}?action=del&ID={id}");
            Assert.DoesNotContain("Class B", Next("admin/" + list, Get("admin/" + list), "LinkN"));
        }

        /// <summary>
        /// Sends the file as 'picfile' under the given name, with the login cookie added by hand.
        /// The caller disposes the response.
        /// </summary>
        HttpResponseMessage Upload(string name, byte[] data)
        {
            var form = new MultipartFormDataContent { { new ByteArrayContent(data), "picfile", name } };
            var request = new HttpRequestMessage(HttpMethod.Post, "admin/managerpicLoad.ashx") { Content = form };
            request.Headers.Add("Cookie", login);
            return site.Client.SendAsync(request).Result;
        }

        [Fact]
        public void PicturesAreUploadedAddedPagedInTheGalleryEditedAndDeleted()
        {
            var png = File.ReadAllBytes(Path.Combine(WebHost.Root, "src/website/images/sample.png"));
            string path;
            using (var r = Upload("photo.png", png))
                path = Regex.Match(Encoding.ASCII.GetString(r.Content.ReadAsByteArrayAsync().Result), "getElementById\\('path'\\);p.value='(upload/\\d+\\.png)'").Groups[1].Value;
            var file = Path.Combine(WebHost.Root, "src/website", path);
            // The stored file must be byte for byte the upload.
            Assert.Equal(png, File.ReadAllBytes(file));
            // A text file is refused with 400.
            using (var r = Upload("notes.txt", Encoding.ASCII.GetBytes("text")))
                Assert.Equal(HttpStatusCode.BadRequest, r.StatusCode);
            Assert.Contains("<option value=\"2\">荣誉</option>", Get("admin/managerpiz.aspx"));
            // All thirteen pictures share the one uploaded file.
            for (int i = 0; i < 13; i++)
                Post("admin/managerpiz.aspx", ("DropDownList1", "2"), ("title", $"Pic {i:00}"), ("path", path));

            // the gallery, 16 a page: 4 seeded pictures and Pic 00..11, then Pic 12
            var first = Get("product.aspx");
            Assert.Contains("alt='Pic 11'", first);
            Assert.DoesNotContain("alt='Pic 12'", first);
            var second = Next("product.aspx", first, "ctl00$Master$LinkN");
            Assert.Contains("alt='Pic 12'", second);
            // Next on the last gallery page stays on page 2.
            Assert.Contains(">2</span>页", Next("product.aspx", second, "ctl00$Master$LinkN"));
            var back = Next("product.aspx", second, "ctl00$Master$LinkP");
            Assert.Contains("alt='Pic 11'", back);
            Assert.Contains(">1</span>页", Next("product.aspx", back, "ctl00$Master$LinkP"));

            Assert.Contains("<td>产品一</td><td>产品</td>", Get("admin/managerpic.aspx"));
            // The id of Pic 12, matched by its uploaded path and alt text on page 2.
            var id = Regex.Match(second, "PicDetails.aspx\\?ID=(\\d+)'><img src='" + path + "' alt='Pic 12'").Groups[1].Value;
            Assert.Contains("selected=\"selected\" value=\"2\"", Get($"admin/ManagerPicOP.aspx?ID={id}"));
            // Moves it to category 1, another image and order 5. The edit form must reload all
            // three.
            Post($"admin/ManagerPicOP.aspx?ID={id}", ("DropDownList1", "1"), ("title", "Pic edited"), ("path", "images/sample.png"), ("orders", "5"));
            Assert.Contains("<img src=\"images/sample.png\"", Get($"PicDetails.aspx?ID={id}"));
            var edit = Get($"admin/ManagerPicOP.aspx?ID={id}");
            Assert.Contains("selected=\"selected\" value=\"1\"", edit);
            Assert.Contains("value=\"5\" name=\"orders\"", edit);

            // Deletes every test picture seen on either gallery page, "Pic edited" included since
            // its alt also starts with 'Pic '.
            foreach (Match m in Regex.Matches(first + second, "ID=(\\d+)'><img src='[^']*' alt='Pic "))
                Get($"admin/managerpic.aspx?action=del&ID={m.Groups[1].Value}");
            Assert.DoesNotContain("alt='Pic ", Get("product.aspx"));
            // The file goes last, once no picture refers to it.
            File.Delete(file);
        }

        [Fact]
        public void MessageIsStoredWithItsTimeListedViewedAndDeleted()
        {
            // Posted without the admin cookie, as a visitor would.
            Assert.Contains("提交成功", site.PostBack("message.aspx", null, ("action", "send"), ("title", "Question"), ("qq", "12345"),
                ("name", "Ann"), ("phone", "555-1"), ("Email", "ann@example.com"), ("content", "Hello there")));
            var m = Regex.Match(Get("admin/ManagerMSG.aspx"), "<td>Question</td><td>([^<]+)</td><td><a href='managerMSGOP.aspx\\?ID=(\\d+)'");
            // The listed time, read with the invariant culture, must fall between ten minutes
            // before and one minute after now.
            Assert.InRange(DateTime.Parse(m.Groups[1].Value, CultureInfo.InvariantCulture), DateTime.Now.AddMinutes(-10), DateTime.Now.AddMinutes(1));
            var view = Get($"admin/managerMSGOP.aspx?ID={m.Groups[2].Value}");
            Assert.Contains("value=\"Ann\"", view);
            Assert.Contains("value=\"ann@example.com\"", view);
            Assert.Contains("Hello there</textarea>", view);
            var list = Post($"admin/managerMSGOP.aspx?ID={m.Groups[2].Value}", ("Button1", "返回"));
            // For a redirect the helper returns the Location line, not a page.
            Assert.Equal("Location: /admin/ManagerMSG.aspx", list);
            Get($"admin/ManagerMSG.aspx?action=del&ID={m.Groups[2].Value}");
            Assert.DoesNotContain("Question", Get("admin/ManagerMSG.aspx"));
        }
    }
}
