// Fills each <table data-odata-url="..." data-columns="A,B/C" data-links="Text|/Url/{A};..."> with the rows of an
// OData collection the server serves: one column per property (B/C reads an $expand-ed entity), one link per
// data-links entry, where {A} takes the row's A; data-odata-value="C" reads the rows from the collection C of one
// entity (e.g. an $expand-ed navigation) instead of the response's value. Cookie sign-in of the page authorizes the request.
document.querySelectorAll('table[data-odata-url]').forEach(async table => {
    const columns = table.dataset.columns.split(',');
    const links = (table.dataset.links || '').split(';').filter(l => l).map(l => l.split('|'));
    const value = (row, path) => path.split('/').reduce((v, p) => v == null ? v : v[p], row);
    const cell = (tr, tag, text) => { const c = tr.appendChild(document.createElement(tag)); c.textContent = text == null ? '' : text; return c; };
    const head = table.createTHead().insertRow();
    columns.forEach(c => cell(head, 'th', c.split('/').pop()));
    const body = table.createTBody();
    const response = await fetch(table.dataset.odataUrl, { headers: { Accept: 'application/json' } });
    const rows = response.ok ? (await response.json())[table.dataset.odataValue || 'value'] || [] : [];
    if (!response.ok) cell(body.insertRow(), 'td', response.status + ' ' + response.statusText).colSpan = columns.length;
    rows.forEach(row => {
        const tr = body.insertRow();
        columns.forEach(c => cell(tr, 'td', value(row, c)));
        links.forEach(([text, url]) => {
            const a = tr.insertCell().appendChild(document.createElement('a'));
            a.textContent = text;
            a.href = url.replace(/\{(\w+)\}/g, (m, p) => encodeURIComponent(row[p]));
        });
    });
});
