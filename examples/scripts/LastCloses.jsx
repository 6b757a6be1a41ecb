// Reads the last closes through ChartHost, the host object the runtime hands to the script.
var length = 5;

function preMain() {
    return "average of the last " + length + " closes";
}

function main() {
    var sum = 0;
    for (var k = 0; k > -length; k--) {
        sum += ChartHost.C_CLOSE(k);
    }
    return [ChartHost.C_CLOSE(0), sum / length];
}
