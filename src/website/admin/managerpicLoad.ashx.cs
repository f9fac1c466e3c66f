/*
 * Takes an uploaded file from the form field picfile and accepts it only if its extension matches
 * one of the installed image decoders. The file is saved under ../upload with a name built from
 * the current time. The response is a small HTML page that shows the relative path in an input
 * and, through a script, copies it into the parent document's element with id path.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Drawing.Imaging;

namespace WebSite.admin
{
    public class ManagerPicLoad : IHttpHandler
    {

        public void ProcessRequest(HttpContext context)
        {
            context.Response.ContentType = "text/html;charset=gb2312";
            context.Response.Charset = "gb2312";
            HttpPostedFile pic = context.Request.Files["picfile"];
            string fileName = pic.FileName;
            // The extension is everything after the last dot, so "photo.jpg" gives "jpg". With no
            // dot, pos is -1 and the whole name is used.
            int pos = fileName.LastIndexOf(".");
            string last = fileName.Substring(pos + 1);
            if (!IsImageExtension(last))
            {
                // A rejected type ends the request with an HTTP 400 error before anything is
                // saved.
                throw new HttpException(400, "不支持的文件类型");
            }
            string nTime;
            //采用系统时间来命名文件
            string PicYear = DateTime.Now.Year.ToString();
            string PicMonth = DateTime.Now.Month.ToString("00");
            string PicDay = DateTime.Now.Day.ToString("00");
            string PicHour = DateTime.Now.Hour.ToString("00");
            string PicMinute = DateTime.Now.Minute.ToString("00");
            string PicSecond = DateTime.Now.Second.ToString("00");
            string PicMillisecond = DateTime.Now.Millisecond.ToString("000");
            // The year plus a two-digit month, day, hour, minute and second and three-digit
            // milliseconds give a 17-digit name. Two uploads in the same millisecond get the same
            // name.
            nTime = PicYear + PicMonth + PicDay + PicHour + PicMinute + PicSecond + PicMillisecond;
            fileName = nTime + "." + last;
            string dFile;
            // MapPath resolves "../upload" against the request's folder, which is one level above
            // it.
            dFile = context.Server.MapPath("../upload");//得到物理路径.
            pic.SaveAs(dFile + "/" + fileName);
            // Both the input and the parent's path element receive "upload/" plus the new file
            // name.
            context.Response.Write("<style>body{ margin-left:0;margin-right:0;margin-top:0;margin-bottom:0;background-color:#5c91d7;font-size:12px;}</style><input type='text' name='filepath' value='upload/" + fileName + "'/><script>var p= parent.document.getElementById('path');p.value='upload/" + fileName + "'</script>");

        }

        /// <summary>
        /// Builds "*." plus the extension and compares it, ignoring case, with each
        /// semicolon-separated entry of every decoder's FilenameExtension. For example, the entry
        /// "*.JPG" matches the extension "jpg".
        /// </summary>
        private static bool IsImageExtension(string extension)
        {
            string pattern = "*." + extension;
            foreach (ImageCodecInfo codec in ImageCodecInfo.GetImageDecoders())
            {
                foreach (string item in codec.FilenameExtension.Split(';'))
                {
                    if (string.Equals(item.Trim(), pattern, StringComparison.OrdinalIgnoreCase))
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Returning false makes ASP.NET create a new handler instance for each request instead of
        /// reusing one.
        /// </summary>
        public bool IsReusable
        {
            get
            {
                return false;
            }
        }
    }
}
