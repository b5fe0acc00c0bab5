// Stand-in for the payment gateway's browser checkout (Razorpay, a billing service that is not rebuilt here):
// it takes the same options and answers "not paid": open() reports a failed payment to the "payment.failed" handler.
function Razorpay(options) {
    this.options = options;
    this.handlers = {};
}
Razorpay.prototype.on = function (event, handler) {
    this.handlers[event] = handler;
};
Razorpay.prototype.open = function () {
    var failed = this.handlers["payment.failed"];
    var response = { error: { code: "BAD_REQUEST_ERROR", description: "Payment not completed", metadata: { order_id: this.options.order_id, payment_id: "" } } };
    if (failed) setTimeout(function () { failed(response); }, 0);
};
