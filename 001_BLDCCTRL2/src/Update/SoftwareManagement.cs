using RestSharp;
using System;
using System.Threading.Tasks;

namespace BLDC_CTRL2.Update
{
    /// <summary>
    /// The software record returned by the version query. Date is text and VerGap an int whose unit
    /// is not fixed here.
    /// </summary>
    public class SoftwareDto
    {
        /// <summary>
        /// id
        /// </summary>
        public int Id { get; set; }
        /// <summary>
        /// 名称
        /// </summary>
        public string Name { get; set; }
        /// <summary>
        /// 版本
        /// </summary>
        public string Version { get; set; }
        /// <summary>
        /// 更新时间
        /// </summary>
        public string Date { get; set; }

        /// <summary>
        /// 最新版下载地址（中）
        /// </summary>
        public string DownLoadUri { get;set; }

        /// <summary>
        /// 最新版下载地址（英）
        /// </summary>
        public string DownLoadUriEn { get; set; }

        /// <summary>
        /// 更新日志（中）
        /// </summary>
        public string Messages { get;set; }

        /// <summary>
        /// 更新日志（英）
        /// </summary>
        public string MessagesEn { get; set; }

        /// <summary>
        /// 软件是否启用
        /// </summary>
        public bool Enable { get;set; }

        /// <summary>
        /// 弹窗开关
        /// </summary>
        public bool IsPopup { get;set; }

        /// <summary>
        /// 强制更新
        /// </summary>
        public bool IsForce { get;set; }

        /// <summary>
        /// 控制功能
        /// </summary>
        public bool IsControl { get;set; }

        /// <summary>
        /// 版本更新间隔
        /// </summary>
        public int VerGap { get;set; }

    }

    public class UpdateManagement
    {
        private readonly HttpRestClient client;

        public UpdateManagement(HttpRestClient client)
        {
            this.client = client;
        }

        public async Task<ApiResponse<SoftwareDto>> GetSoftwareVersionAsync(string softName)
        {

            var baseRequest = new BaseRequest();

            baseRequest.Method = Method.GET;
            // softName is concatenated into the query without escaping here, so a name containing
            // '&', '#' or spaces changes the URL.
            baseRequest.Route = "api/Software/GetSoftwareVersion?name=" + softName;

            // A non-200 reply comes back as a response with Status false after a one-second delay,
            // not as an exception.
            return await client.ExecuteAsync<SoftwareDto>(baseRequest);
        }

    }
}
