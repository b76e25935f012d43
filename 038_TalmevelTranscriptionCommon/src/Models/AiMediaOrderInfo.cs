namespace Talmevel.Transcription.Common.Models
{
    // Sample message body {"order_id":"6287761","title":"TalmevelCallbackHandlerTest_19afd183-e7fd-46c0-ac72-a425abd6fc72_v2","customer_order_id":"TalmevelCallbackHandlerTest_19afd183-e7fd-46c0-ac72-a425abd6fc72_v2","items":[{"media":"captions.mp4","status":"Completed","status_description":"Thank you for submitting your order to AIM. We received all of your media sources and are proceeding with your order.  You should receive an email or a notification that your order has shipped soon. Thank you."}],"status":"Combining","status_description":"The order is in combining progress","date_created":"2019/4/17 19:01:35","date_completed":"","turnaround_time":5}    
    internal class AiMediaOrderInfo
    {
        // From AIM
        //CREATED = Submit API has been successfully called.
        //PROCESSING = Media files are being downloaded from the web server.
        //COMBINING = The media files are being combined.
        //PAID = The customer has been invoiced and has paid the order.
        //FINALIZED = The captions have been created and are being converted to other formats.
        //SHIPPED = The captions are finished and hand exported via FTP and/or Instance upload.
        //ERROR = The order is either missing information or needs to be reviewed. AIM is working on it and we will be in touch if we need more info.
        //WAITING = The order is being held for review and is not being further processed until we hear back from the customer
        //REJECTED = The order was deemed unappropriate for our services. Either the file contained profanity or was otherwise of adult nature.

        public string order_id;
        /// <summary>
        /// The sample reply uses the same value for title and customer_order_id.
        /// </summary>
        public string title; // "TalmevelCallbackHandlerTest_0d04093e-03db-4500-b862-4b7eebfc55c5_v2_1",
        public string customer_order_id; // "TalmevelCallbackHandlerTest_93a8e01c-1e0b-43c2-8cd3-d0ec03734243_v2_javascriptprogrammingmustbelikeart",
        /// <summary>
        /// One entry per submitted media file, each with its own status, separate from the
        /// order-level status.
        /// </summary>
        public AiMediaItem[] items;
        /// <summary>
        /// Holds values such as "Combining" in mixed case, while the list above gives them in upper
        /// case, so compare without regard to case.
        /// </summary>
        public string status;
        public string status_description;
        /// <summary>
        /// Kept as a string because the sample uses "2019/4/17 19:01:35" with unpadded month and
        /// day.
        /// </summary>
        public string date_created; // (example of timestamp format: "date_created":"2019/4/16 19:28:00"),
        /// <summary>
        /// Empty string, not null, while the order is unfinished, as in the sample.
        /// </summary>
        public string date_completed;
        public int turnaround_time;
    }
}
