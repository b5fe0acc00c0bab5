// The portal's page scripts: the search form, the traveller inputs, and following a controller's JSON answer to the next page.
function getJson(url, options) {
    return fetch(url, options).then(function (r) { return r.json(); });
}

// Home/SearchData and PackageDetails/PostReviewPage answer {Redirect}; Search/PostPackageDetails a KeyValuePair {Key, Value}.
function follow(url, options) {
    return getJson(url, options).then(function (answer) { location.href = answer.Redirect || answer.Value; });
}

function post(params) {
    return { method: "POST", body: params, headers: { "Content-Type": "application/x-www-form-urlencoded" } };
}

// The traveller inputs (Views/Shared/Travellers.cshtml): an age input per child; returns a function that gives
// the form's fields with the child counts and ages in the forms that SearchParameters reads.
function travellers(form) {
    var f = form.elements;
    var count = function (name) { return parseInt(f[name].value, 10) || 0; };
    function ages(countName, ageName, spanId) {
        var span = document.getElementById(spanId), old = span.dataset.ages ? span.dataset.ages.split(",") : [];
        span.innerHTML = "";
        for (var i = 0; i < count(countName); i++) {
            span.insertAdjacentHTML("beforeend", '<label>Age <input type="number" min="0" max="17" name="' + ageName + '" value="' + (old[i] || 5) + '" /></label>');
        }
    }
    [["ChildWithBedCount", "ChildWithBedAge", "ChildWithBedAges"], ["ChildWithOutBedCount", "ChildWithoutBedAge", "ChildWithoutBedAges"]].forEach(function (kind) {
        ages.apply(null, kind);
        f[kind[0]].addEventListener("change", function () { ages.apply(null, kind); });
    });
    return function () {
        var params = new URLSearchParams(new FormData(form));
        params.append("ChildCount", count("ChildWithBedCount") + count("ChildWithOutBedCount"));
        [["ChildWithBedAge", 1], ["ChildWithoutBedAge", 0]].forEach(function (kind) {
            params.getAll(kind[0]).forEach(function (age) {
                params.append("ChildAgeAndBedData", age + "|" + kind[1]);
                params.append("AllChildAgeValue", age);
                params.append("AllChildBedStatus", kind[1]);
            });
        });
        return params;
    };
}

function searchForm(form) {
    var f = form.elements, departure = document.getElementById("departureName"), destination = document.getElementById("destination");
    var count = function (name) { return parseInt(f[name].value, 10) || 0; };
    var fields = travellers(form);

    function calendar() {
        var types = Array.prototype.filter.call(form.querySelectorAll("[name=PackageTypes]"), function (c) { return c.checked; });
        if (!f.DepartureCity.value || !destination.value || !types.length) return;
        var params = new URLSearchParams();
        types.forEach(function (t) { params.append("PackageType", t.value); });
        params.append("DepartureIATACode", f.DepartureCity.value);
        params.append("DestinationIATACode", destination.value);
        params.append("PackageCategory", f.PackageCategories.value);
        params.append("AirlineTraveller", count("AdultCount") + count("ChildWithBedCount") + count("ChildWithOutBedCount"));
        params.append("HotelTraveller", count("AdultCount") + count("ChildWithBedCount"));
        params.append("Flag", f.Flag.value);
        getJson("/Home/CalendarDates", post(params)).then(function (dates) {
            var selected = f.PackageStartDate.dataset.selected;
            f.PackageStartDate.innerHTML = dates.length ? "" : '<option value="">No dates for this search</option>';
            dates.forEach(function (d) { f.PackageStartDate.insertAdjacentHTML("beforeend", '<option' + (d === selected ? " selected" : "") + '>' + d + '</option>'); });
        });
    }

    getJson("/Home/GetAllDeparture").then(function (list) {
        document.getElementById("departureList").innerHTML = list.map(function (c) { return '<option value="' + c.CityName + '"></option>'; }).join("");
    });
    getJson("/Home/GetAllDestination").then(function (list) {
        destination.innerHTML = list.map(function (c) { return '<option value="' + c.IATACode + '">' + c.CityName + '</option>'; }).join("");
        calendar();
    });
    departure.addEventListener("change", function () {
        getJson("/Home/DepartureByCityName?CityName=" + encodeURIComponent(departure.value)).then(function (list) {
            f.DepartureCity.value = list.length ? list[0].IATACode : "";
            calendar();
        });
    });
    document.getElementById("includeFlights").addEventListener("change", function (e) {
        f.IncludeFlights.value = e.target.checked ? 1 : 0;
        f.Flag.value = e.target.checked ? "P" : "L";
    });
    form.addEventListener("change", calendar);
    form.addEventListener("submit", function (e) {
        e.preventDefault();
        follow("/Home/SearchData", post(fields()));
    });
}
