/*
 * Sets a fallback message on Load when videoToPlay was not assigned; otherwise every field stays
 * as the host set it.
 */
using System;
using Elsavel;
using Elsavel.Data;

namespace SyroVia.Controls {
    public partial class VideoPlayerControl : BaseUserControl
    {
        protected override void OnLoad(EventArgs e)
        {
         
            try {

                if (videoToPlay == null)
                {
                    this.message = "No videos are currently found";
                }
            }
            catch (Exception ex1)
            {
                log.Exception(ex1, ex1.Message);
                throw ex1;
            }
        }
	}
}
